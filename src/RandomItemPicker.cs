/*
 * Picks an index from a list, with each item's chance proportional to its weight.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class RandomItemPicker
{
    /// <summary>
    /// Throws on a null or empty list. Example: weights 1 and 3 sum to 4; a draw of 0.5 × 4 = 2
    /// passes the first sum of 1 and falls within 4, so index 1 is returned. Index 1 wins about 75%
    /// of the time.
    /// </summary>
    public int PickRandomItem(List<IRandomItem> randomItems)
    {
        if(randomItems == null)
        {
            throw new ArgumentNullException("randomItems");
        }
        if(randomItems.Count == 0)
        {
            throw new ArgumentException("randomItems must have at least 1 item");
        }

        float totalWeight = 0;
        randomItems.ForEach(randomItem => totalWeight += randomItem.RandomWeight);

        float pickedValue = UnityEngine.Random.value * totalWeight;

        float currentValue = 0f;
        for (int i = 0; i < randomItems.Count; i++)
        {
            IRandomItem pickRandomItem = randomItems[i];
            currentValue += pickRandomItem.RandomWeight;
            if (pickedValue <= currentValue)
            {
                return i;
            }
        }

        // Reached only if the picked value exceeds the final running sum, for example through
        // float rounding.
        return 0;
    }
}
