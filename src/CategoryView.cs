using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A view displaying a collection of collapsable categories, only one category can be expanded at any time.
/// </summary>
public class CategoryView
{
	/// <summary>
	/// Both indices start at zero, so the first category is open at first.
	/// </summary>
	private int prevSelectedIndex = 0;
	private int selectedIndex = 0;
	private FastToSlowInterpolationStrategy interpolationStrategy = new FastToSlowInterpolationStrategy();
	private List<string> categories;
	private bool animateSelections = true;
	private bool isAnimating = false;
	private float timePassed = 0;
	private float categoryAnimationTime = 0.5f;
	private float categoryHeightFract = 0.1f;
	private float categorySelectedHeightFract = 0.1f;
	private float categoryHeightMarginFract = 0.01f;
	/// <summary>
	/// A delegate for drawing a category header.
	/// </summary>
	public delegate bool DrawCategoryHeader(int categoryID, string name, bool isOpen, Rect area);
	
	/// <summary>
	/// A delegate for drawing a category's content.
	/// </summary>
	public delegate void DrawCategoryContent(int categoryID, Rect area);
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CategoryView"/> class.
	/// </summary>
	public CategoryView() : this(new List<String>())
	{
		// The chained constructor already sets these values; setting them again has no further
		// effect.
		interpolationStrategy.FromValue = 0.0f;
		interpolationStrategy.ToValue = 1.0f;
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CategoryView"/> class.
	/// </summary>
	/// <param name='categories'>
	/// The initial categories.
	/// </param>
	public CategoryView(string[] categories) : this(new List<String>(categories))
	{
		interpolationStrategy.FromValue = 0.0f;
		interpolationStrategy.ToValue = 1.0f;
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CategoryView"/> class.
	/// </summary>
	/// <param name='categories'>
	/// The initial categories.
	/// </param>
	public CategoryView(List<string> categories)
	{
		this.categories = categories;
		interpolationStrategy.FromValue = 0.0f;
		interpolationStrategy.ToValue = 1.0f;
	}
	
	/// <summary>
	/// Gets the index of the currently selected (expanded) category.
	/// </summary>
	public int SelectedIndex
	{
		get { return selectedIndex; }
	}

	/// <summary>
	/// Gets or sets whether selections shall by default be animated or changed instantly.
	/// </summary>
	/// <value>
	/// Whether selections shall by default be animated.
	/// </value>
	public bool AnimateSelections
	{
		get { return animateSelections; }
		set { animateSelections = value; }
	}

	/// <summary>
	/// Gets or sets how long it takes to animate the collapsing and expanding of selections.
	/// </summary>
	/// <value>
	/// The category animation time.
	/// </value>
	public float CategoryAnimationTime
	{
		get { return categoryAnimationTime; }
		set { categoryAnimationTime = value; }
	}

	/// <summary>
	/// Gets or sets the category (not selected) height fraction.
	/// </summary>
	/// <value>
	/// The category height fraction.
	/// </value>
	public float CategoryHeightFract
	{
		get
		{
			return categoryHeightFract;
		}
		
		set
		{
			categoryHeightFract = value;
		}
	}

	/// <summary>
	/// The selected category height fraction.
	/// </summary>
	public float CategorySelectedHeightFract
	{
		get
		{
			return categorySelectedHeightFract;
		}
		
		set
		{
			categorySelectedHeightFract = value;
		}
	}

	/// <summary>
	/// Gets or sets the category header and content margin height fraction.
	/// </summary>
	/// <value>
	/// The category height margin fraction.
	/// </value>
	public float CategoryHeightMarginFract
	{
		get
		{
			return categoryHeightMarginFract;
		}
		
		set
		{
			categoryHeightMarginFract = value;
		}
	}

	/// <summary>
	/// Gets if the category at the given index is selected or not.
	/// </summary>
	/// <returns>
	/// Whether the category at the given index is selected or not.
	/// </returns>
	/// <param name='categoryIndex'>
	/// The category index.
	/// </param>
	public bool CategorySelected(int categoryIndex)
	{
		return categoryIndex == selectedIndex;
	}

	/// <summary>
	/// Determines whether the category at the given index is being animated.
	/// </summary>
	/// <returns>
	/// Whether the category at the given index is being animated.
	/// </returns>
	/// <param name='categoryIndex'>
	/// The category index.
	/// </param>
	public bool CategoryAnimating(int categoryIndex)
	{
		return isAnimating && (categoryIndex == selectedIndex || categoryIndex == prevSelectedIndex);
	}
	
	/// <summary>
	/// Sets the title of the specified category index.
	/// </summary>
	/// <param name="index">
	/// The category index.
	/// </param>
	/// <param name="newTitle">
	/// Name of the new title.
	/// </param>
	public void SetCategoryTitle(int index, string newTitle)
	{
		categories[index] = newTitle;
	}
	
	/// <summary>
	/// Adds a new category at the end of the category list.
	/// </summary>
	/// <param name='categoryName'>
	/// Category name.
	/// </param>
	public void AddCategory(string categoryName)
	{
		categories.Add(categoryName);
	}

	/// <summary>
	/// Adds a new category at the specified index.
	/// </summary>
	public void AddCategory(int index, string categoryName)
	{
		// Inserting at or before the open category shifts it down, so the selection is moved along
		// and the same category stays open without animation.
		bool categoriesAbove = index <= selectedIndex;
		categories.Insert(index, categoryName);
		if (categoriesAbove)
		{
			selectedIndex++;
		}
	}
	
	/// <summary>
	/// Removes a category at the specified index.
	/// </summary>
	public void RemoveCategory(int index)
	{
		// Removing the open category opens the first one; removing one above it moves the
		// selection up so the same category stays open.
		bool categoriesAbove = index <= selectedIndex;
		bool removingSelected = index == selectedIndex;
		categories.RemoveAt(index);
		if (removingSelected)
		{
			// The index is set directly so the correction also holds while animating.
			selectedIndex = 0;
		}
		else if (categoriesAbove)
		{
			selectedIndex--;
		}
	}
	
	/// <summary>
	/// Removes the category with the given name.
	/// </summary>
	public void RemoveCategory(string categoryName)
	{
		// Goes backwards so that removing an entry does not skip the entry after it; every
		// category with the name is removed.
		for (int i = categories.Count - 1; i >= 0; --i)
		{
			if (categories[i].Equals(categoryName))
			{
				RemoveCategory(i);
			}
		}
	}

	/// <summary>
	/// Select (expand) the category at the specified index.
	/// </summary>
	/// <param name='index'>
	/// Category index.
	/// </param>
	public void SelectCategory(int index)
	{
		SelectCategory(index, animateSelections);
	}
	
	/// <summary>
	/// Select category (expand) at the specified category index with specified collapse animation.
	/// </summary>
	/// <param name="index">
	/// Category index.
	/// </param>
	/// <param name="animate">
	/// Whether to animate changes.
	/// </param>
	public void SelectCategory(int index, bool animate)
	{
		// Selections are ignored while an animation is running.
		if (isAnimating)
		{
			return;
		}
		
		prevSelectedIndex = selectedIndex;
		selectedIndex = index;
		
		if (prevSelectedIndex != selectedIndex)
		{
			// Selecting the category that is already open never starts an animation.
			isAnimating = animate;
		}
	}
	
	/// <summary>
	/// Selects the category with the given name.
	/// </summary>
	/// <param name='categoryName'>
	/// The category name.
	/// </param>
	public void SelectCategory(string categoryName)
	{
		SelectCategory(categoryName, animateSelections);
	}

	/// <summary>
	/// Selects the category with the given name.
	/// </summary>
	/// <param name='categoryName'>
	/// The category name.
	/// </param>
	/// <param name="animate">
	/// Whether to animate changes.
	/// </param>
	public void SelectCategory(string categoryName, bool animate)
	{
		for (int i = 0; i < categories.Count; ++i)
		{
			// Only the first category with the given name is selected.
			if (categories[i].Equals(categoryName))
			{
				SelectCategory(i, animate);
				break;
			}
		}
	}

	/// <summary>
	/// Removes all the categories.
	/// </summary>
	public void ClearCategories()
	{
		categories.Clear();
		// prevSelectedIndex is left as it is.
		selectedIndex = 0;
	}
	
	/// <summary>
	/// Update logic.
	/// </summary>
	public void Update()
	{
		if (isAnimating)
		{
			timePassed += Time.deltaTime;
			// Once the time has passed the animation ends and the time is reset for the next
			// selection.
			if (timePassed > categoryAnimationTime)
			{
				timePassed = 0;
				isAnimating = false;
			}
		}
	}

	/// <summary>
	/// Draw this view.
	/// </summary>
	/// <param name='area'>
	/// The area to dray the view in.
	/// </param>
	/// <param name='headerCallback'>
	/// Callout used to draw the category header.
	/// </param>
	/// <param name='contentCallback'>
	/// Callout used to draw a category's contents. This is only called for visible categories, which is at most one not
	/// animating category and, while animating, another category. 
	/// </param>
	public void Draw(Rect area, DrawCategoryHeader headerCallback, DrawCategoryContent contentCallback)
	{
		float categoryHeight = categoryHeightFract * Screen.height;
		float selectedCategoryHeight = categorySelectedHeightFract * Screen.height;
		float categoryHeightMargin = categoryHeightMarginFract * Screen.height;
		
		// All headers except the open one use the normal height; the rest of the area goes to the
		// open content. E.g. 4 categories on a 1000 px screen with 0.1 and 0.01 fractions in a 600
		// px area leave 600 - 400 - 30 = 170 px.
		float contentHeight = categoryHeight * (categories.Count - 1) + selectedCategoryHeight;
		float marginHeight = categoryHeightMargin * (categories.Count - 1);
		float maxCategoryContentHeight = area.height - contentHeight - marginHeight;
		
		// Only warns; a negative height is still passed on to the content.
		if (maxCategoryContentHeight <= 0)
		{
			Debug.LogWarning("There is no space left for the Contents of the Category View!");
		}

		float y = 0;
		GUILayout.BeginArea(area);
		for (int i = 0; i < categories.Count; ++i)
		{
			bool selected = selectedIndex == i;
			bool prevSelected = prevSelectedIndex == i;
			if (i != 0)
			{
				GUILayout.Space(categoryHeightMargin);
				y += categoryHeightMargin;
			}
			float headerHeight = selected ? selectedCategoryHeight : categoryHeight;
			Rect headerRect = new Rect(0, y, area.width, headerHeight);
			GUILayout.BeginArea(headerRect);
			// Clicks on headers during an animation are ignored.
			if (headerCallback(i, categories[i], selected, headerRect) && !isAnimating)
			{
				SelectCategory(i, animateSelections);
			}
			GUILayout.EndArea();
			GUILayout.Space(headerHeight);
			y += headerHeight;
			
			// Runs from 0 to 1 over the animation; the closing category shrinks while the opening
			// one grows, and their sum stays the full content height.
			float animationfactor = timePassed / categoryAnimationTime;
			float categoryContentHeight = maxCategoryContentHeight;
			if (isAnimating && prevSelected)
			{
				categoryContentHeight *= (1.0f - interpolationStrategy.BlendValue(animationfactor));
			}
			else if (isAnimating && selected)
			{
				categoryContentHeight *= interpolationStrategy.BlendValue(animationfactor);
			}
			
			// Only the open category and, while animating, the closing one have their content
			// drawn.
			if (selected || (isAnimating && (selected || prevSelected)))
			{
				Rect contentRect = new Rect(0, y, area.width, categoryContentHeight);
				GUILayout.BeginArea(contentRect);
				contentCallback(i, contentRect);
				GUILayout.EndArea();
				GUILayout.Space(categoryContentHeight);
				y += categoryContentHeight;
			}
			
		}
		GUILayout.EndArea();
	}
}
