using UnityEngine;

public static class RectExtensions
{
    /// <summary>
    /// Expands the rectangle with a certain amount of pixel in all directions.
    /// </summary>
    /// <param name="value">The rectangle to be expanded.</param>
    /// <param name="amount">The amount the rectang should be expanded in all directions.</param>
    /// <returns>The expanded rectangle.</returns>
    public static Rect Expand(this Rect value, float amount)
    {
        // The width grows by amount in total, half on each side. Example: amount 10 moves x left
        // by 5 and widens by 10.
        value.Set(value.x - 0.5f * amount, value.y - 0.5f * amount, value.width + amount, value.height + amount);

        return value;
    }
}
