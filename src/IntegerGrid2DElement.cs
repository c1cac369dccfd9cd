using UnityEngine;

/// <summary>
/// Wraps an object to be placed in a 2D integer grid
/// </summary>
/// <typeparam name="T"></typeparam>
public class IntegerGrid2DElement<T>
{
    /// <summary>
    /// The element position in the grid
    /// </summary>
    public int X { get; private set; }

    /// <summary>
    /// The element position in the grid
    /// </summary>
    public int Y { get; private set; }

    /// <summary>
    /// The width of the element
    /// </summary>
    public int Width { get; private set; }

    /// <summary>
    /// The height of the element
    /// </summary>
    public int Height { get; private set; }

    /// <summary>
    /// The object that is stored in the element
    /// </summary>
    public T Content { get; private set; }

    /// <summary>
    /// Create a new element
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="content"></param>
    public IntegerGrid2DElement(int x, int y, int width, int height, T content)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
        Content = content;
    }

    public override bool Equals(object obj)
    {
        IntegerGrid2DElement<T> element = obj as IntegerGrid2DElement<T>;
        // Elements with the same rectangle are equal whatever their content; for anything else
        // this is reference equality.
        return (element != null) ? element.X == X && element.Y == Y && element.Width == Width && element.Height == Height : obj == this;
    }

    public override int GetHashCode()
    {
        // Built from the rectangle, so two elements that are equal here hash the same
        // in dictionaries and sets.
        unchecked
        {
            int hash = 17;
            hash = hash * 31 + X;
            hash = hash * 31 + Y;
            hash = hash * 31 + Width;
            hash = hash * 31 + Height;
            return hash;
        }
    }
}
