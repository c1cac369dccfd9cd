using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

/// <summary>
/// A 2D grid of integers with arbitrary sized elements that store a value
/// <para>An element occupies at least one unit in the grid</para>
/// <para>Elements do not intersect within the grid</para>
/// </summary>
/// <typeparam name="T"></typeparam>
public class IntegerGrid2D<T>
{
	/// <summary>
    /// The cell directions
    /// </summary>
    public enum EDirection
    {
		/// <summary>
		/// The first four values are straight moves and the last four diagonals;
		/// GetNeighbourElement derives its shifts from these names, with up meaning negative y.
		/// </summary>
		UP,
        RIGHT,
        DOWN,
        LEFT,

        UPRIGHT,
        DOWNRIGHT,
        DOWNLEFT,
        UPLEFT
    };

    /// <summary>
    /// The width of the grid
    /// </summary>
    public int Width { get; private set; }

    /// <summary>
    /// The height of the grid
    /// </summary>
    public int Height { get; private set; }

    /// <summary>
    /// The elements that are present in the grid
    /// </summary>
    public ReadOnlyCollection<IntegerGrid2DElement<T>> Elements { get { return elements.AsReadOnly(); } }

    /// <summary>
    /// The elements stored at their respective positions
    /// </summary>
    private List<IntegerGrid2DElement<T>> elements = new List<IntegerGrid2DElement<T>>();
	
    /// <summary>
    /// Creates an integer grid
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public IntegerGrid2D(int width, int height)
    {
        // Sizes are not validated; with zero or negative sizes IsInGrid accepts no position, or
        // accepts positions past the edge.
        Width = width;
        Height = height;
    }

    /// <summary>
    /// Get's the element at a position in the grid
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns>Element occupying the position or null when there is no element</returns>
    public IntegerGrid2DElement<T> GetElementAt(int x, int y)
    {
        if (!IsInGrid(x, y, 1, 1))
        {
            throw new InvalidOperationException("Can't get the element because the position isn't in the grid.");
        }

        // Uses half-open spans, so an element at X=2 with Width=3 covers columns 2, 3 and 4.
        // Returns null for an empty cell.
        return elements.Find(e => e.X <= x && e.X + e.Width > x && e.Y <= y && e.Y + e.Height > y);
    }

    /// <summary>
    /// Add an element to the grid
    /// </summary>
    /// <param name="element"></param>
    public void AddElement(IntegerGrid2DElement<T> element)
    {
        // Bounds are checked before overlap so an element outside the grid gets the fit error
        // rather than the overlap one.
        if (!IsInGrid(element.X, element.Y, element.Width, element.Height))
        {
            throw new InvalidOperationException("Can't add this element at (x" + element.X + ", y" + element.Y + ", w" + element.Width + ", h" + element.Height + ") because it doesn't fit in the grid.");
        }

        if (DoesElementOverlap(element.X, element.Y, element.Width, element.Height))
        {
            throw new InvalidOperationException("Can't add this element because it would overlap with other elements.");
        }

        // The element is stored as given; later lookups rely on its X, Y, Width and Height, which
        // are read-only after construction.
        elements.Add(element);
    }

    /// <summary>
    /// Clears the grid
    /// </summary>
    public void Clear()
    {
        elements.Clear();
    }

    /// <summary>
    /// Checks if an element can be added to the grid
    /// </summary>
    public bool CanAddElement(int x, int y, int width, int height)
    {
        return IsInGrid(x, y, width, height) && !DoesElementOverlap(x, y, width, height);
    }
	
	/// <summary>
    /// Checks if a position specified with or without size is in the grid
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns>boolean</returns>
    public bool IsInGrid(int x, int y, int width, int height)
    {
        // Only the lower bound is checked for the origin and the upper bound for the far edge;
        // width and height are assumed positive.
        if (x < 0 || y < 0)
        {
            return false;
        }

        if (x + width > Width)
        {
            return false;
        }

        if (y + height > Height)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks if a position is empty
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public bool IsEmpty(int x, int y)
    {
        if (!IsInGrid(x, y, 1, 1))
        {
            throw new InvalidOperationException("Can't check if this position is empty because it is outside the grid.");
        }

        return !DoesElementOverlap(x, y, 1, 1);
    }

    /// <summary>
    /// Checks if an element would overlap with existing elements in the grid if added
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public bool DoesElementOverlap(int x, int y, int width, int height)
    {
        // Strict comparisons on both sides mean rectangles that only share an edge do not overlap,
        // so adjacent elements are allowed.
        return elements.Find(e => e.X < x + width && e.X + e.Width > x && e.Y < y + height && e.Y + e.Height > y) != null;
    }

	/// <summary>
    /// Get a neighbour to an element in a specified direction
    /// </summary>
    /// <param name="element"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
	public IntegerGrid2DElement<T> GetNeighbourElement(IntegerGrid2DElement<T> element, EDirection direction)
    {
        return GetNeighbourElement(element, direction, (e) => { return true; });
    }

    /// <summary>
    /// Get a neighbour to an element in a specified direction
    /// </summary>
    /// <param name="element"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
	public IntegerGrid2DElement<T> GetNeighbourElement(IntegerGrid2DElement<T> element, EDirection direction, Func<IntegerGrid2DElement<T>, bool> IsValidNeighbour)
    {
        // Straight directions give a zero shift on one axis; diagonals shift on both, for example
        // UPLEFT gives (-1, -1).
        int horizontalShift = (direction == EDirection.UP || direction == EDirection.DOWN) ? 0 : (direction == EDirection.LEFT || direction == EDirection.UPLEFT || direction == EDirection.DOWNLEFT) ? -1 : 1;
        int verticalShift = (direction == EDirection.LEFT || direction == EDirection.RIGHT) ? 0 : (direction == EDirection.UP || direction == EDirection.UPLEFT || direction == EDirection.UPRIGHT) ? -1 : 1;

        // For all valid directions
        if (element != null && !(horizontalShift == 0 && verticalShift == 0))
		{
			// The probe cell is just outside the element's edge on each shifted axis and at its X
			// or Y origin on an unshifted one.
			int selectionPointX = (horizontalShift > 0) ? (element.X + element.Width) : (horizontalShift < 0) ? (element.X - 1) : element.X;
			int selectionPointY = (verticalShift > 0) ? (element.Y + element.Height) : (verticalShift < 0) ? (element.Y - 1) : element.Y;
			
            // Check if it has a direct neighbour
            if (IsInGrid(selectionPointX, selectionPointY, 1, 1) && !IsEmpty(selectionPointX, selectionPointY) && GetElementAt(selectionPointX, selectionPointY) != element && IsValidNeighbour(GetElementAt(selectionPointX, selectionPointY)))
			{
				// We already have found the result
				return GetElementAt(selectionPointX, selectionPointY);
			}
            // If there is no direct neighbour we should expand the grid until we have found a neighbour
            else
            {
                // The search widens in rings around the probe cell; IsNeighbour discards cells
                // behind the element for the requested direction.
                int iterations = 0;
                int x = 0;
                int y = 0;
                
                // Run through the grid indefenitely but no more than width * height time, this is important if the element isn't found
                while (iterations < Width * Height)
                {
                    ++iterations;

                    // When we have a diagonal direction we have to run in the specified direction first
                    for (int i = 0; i < iterations + 1; ++i)
                    {
                        // Go up or left
                        x = selectionPointX - iterations + i;
                        y = selectionPointY - i;

                        // Since we already have checked the direct neighbour we can start at iteration 1
                        if (IsNeighbour(element, x, y, selectionPointX, selectionPointY, horizontalShift, verticalShift) && IsValidNeighbour(GetElementAt(x, y)))
                        {
                            return GetElementAt(x, y);
                        }
                        // Go down or right
                        else
                        {
                            // Invert same cases
                            x = selectionPointX + iterations - i;
                            y = selectionPointY + i;

                            if (IsNeighbour(element, x, y, selectionPointX, selectionPointY, horizontalShift, verticalShift) && IsValidNeighbour(GetElementAt(x, y)))
                            {
                                return GetElementAt(x, y);
                            }
                        }
                    }
                    
					// When we have a diagonal direction we have to run diagonaly as well
                    for (int i = 1; i < iterations; ++i)
                    {
                        x = selectionPointX - i;
                        y = selectionPointY + iterations - i;

                        if (IsNeighbour(element, x, y, selectionPointX, selectionPointY, horizontalShift, verticalShift) && IsValidNeighbour(GetElementAt(x, y)))
                        {
                            return GetElementAt(x, y);
                        }
                        else
                        {
							x = selectionPointX + iterations - i;
							y = selectionPointY - i;
							
                            if (IsNeighbour(element, x, y, selectionPointX, selectionPointY, horizontalShift, verticalShift) && IsValidNeighbour(GetElementAt(x, y)))
                            {
                                return GetElementAt(x, y);
                            }
                        }
                    }
                }
            }
        }

        return null;
    }
	
	/// <summary>
    /// Checks if a position is neighbour to a selection point in a certain direction
    /// </summary>
    /// <param name="selectionPointX"></param>
    /// <param name="selectionPointY"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="horizontalShift"></param>
    /// <param name="verticalShift"></param>
    /// <returns></returns>
	private bool IsNeighbour(IntegerGrid2DElement<T> element, int x, int y, int selectionPointX, int selectionPointY, int horizontalShift, int verticalShift)
	{
		// A cell qualifies when, on each axis, it lies on the probe line or on the side the
		// direction points to; an axis with no shift accepts either side.
		bool result = Math.Sign(x - selectionPointX) == 0 || Math.Sign(horizontalShift) == 0 || Math.Sign(x - selectionPointX) == Math.Sign(horizontalShift);
		result = result && (Math.Sign(y - selectionPointY) == 0 || Math.Sign(verticalShift) == 0 || Math.Sign(y - selectionPointY) == Math.Sign(verticalShift));

        // Bounds are checked first because IsEmpty and GetElementAt throw for cells outside the
        // grid.
        return result && IsInGrid(x, y, 1, 1) && !IsEmpty(x, y) && GetElementAt(x, y) != element;
	}
}
