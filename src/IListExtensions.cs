using System;
using System.Collections.Generic;

public static class IListExtensions {
    // Sorts a list in a random way (returns the sorted list encapsulated in the given variable)
    public static void Shuffle<T>(this IList<T> list, Random rng) {
        int n = list.Count;
        while (n > 1) {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
