/*
 * Lays out a vertical list of collapsible categories drawn by caller callbacks, with animated
 * opening and closing. Each CategoryHeader holds its open flag, animation clock and the last
 * content height reported by the content callback. Open and close requests go through
 * OpenOrCloseCategory, which can close the others when only one may be open, and Update advances
 * the clocks by frame time. Draw stacks headers, margins and content, scales content height by the
 * blend value while animating, and returns the total height used.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExtendableCategoryView {
    /// <summary>
    /// Returns true to ask for the category to be toggled.
    /// </summary>
    public delegate bool  DrawCategoryHeader(int categoryID, string name, bool   isOpen, Rect area);
    /// <summary>
    /// Returns the full height the content needs; Draw stores it and uses it as the content height
    /// on the next call.
    /// </summary>
    public delegate float DrawCategoryContent(int categoryID, Rect area);

    public class CategoryHeader {
        public bool   open;
        public bool   isAnimating;
        /// <summary>
        /// Zero until the content callback first runs, so a newly opened category gets no content
        /// area on its first Draw.
        /// </summary>
        public float  totalHeight;
        public float  currentTime;
        public string name;

        public CategoryHeader(string name) {
            this.name        = name;
            this.open        = false;
            this.isAnimating = false;
            this.totalHeight = 0;
            this.currentTime = 0;
        }
    }

    private List<CategoryHeader> categories;
    private FastToSlowInterpolationStrategy interpolationStrategy = new FastToSlowInterpolationStrategy();
    /// <summary>
    /// Set to the animate flag whenever an open or close starts, and cleared by Update as soon as
    /// any one header's animation ends.
    /// </summary>
    private bool isAnimating = false;
    /// <summary>
    /// Index of the category most recently opened; adding or removing categories does not adjust
    /// it.
    /// </summary>
    private int  selectedIndex = 0;

    private bool  animateSelections = true;   public bool  AnimateSelections  { get { return this.animateSelections;  } set { this.animateSelections  = value; } }
    private bool  allowMultipleOpen = true;   public bool  AllowMultipleOpen  { get { return this.allowMultipleOpen;  } set { this.allowMultipleOpen  = value; } }
    public  int   SelectedIndex     { get { return this.selectedIndex; } }

    private float categoryAnimationTime       = 0.5f; public float CategoryAnimationTime       { get { return this.categoryAnimationTime;       } set { this.categoryAnimationTime       = value; } }
    private float categoryHeightFract         = 0.1f; public float CategoryHeightFract         { get { return this.categoryHeightFract;         } set { this.categoryHeightFract         = value; } }
    private float categorySelectedHeightFract = 0.1f; public float CategorySelectedHeightFract { get { return this.categorySelectedHeightFract; } set { this.categorySelectedHeightFract = value; } }
    private float categoryHeightMarginFract   = 0.01f;public float CategoryHeightMarginFract   { get { return this.categoryHeightMarginFract;   } set { this.categoryHeightMarginFract   = value; } }

    public ExtendableCategoryView() : this(new List<string> { }) {
        this.interpolationStrategy.FromValue = 0;
        this.interpolationStrategy.ToValue = 1;
    }

    public ExtendableCategoryView(string[] categoryList) : this(new List<string>(categoryList)) {
        this.interpolationStrategy.FromValue = 0;
        this.interpolationStrategy.ToValue = 1;

    }

    /// <summary>
    /// Every category starts closed; duplicate names are kept as separate entries.
    /// </summary>
    public ExtendableCategoryView(List<string> categoryList) {
        this.categories = new List<CategoryHeader>();
        foreach (string category in categoryList) {
            this.categories.Add(new CategoryHeader(category));
        }

        this.interpolationStrategy.FromValue = 0;
        this.interpolationStrategy.ToValue = 1;
    }

    /*
     * Category list functions
     */
    public void SetCategoryTitle(int index, string newTitle) {
        this.categories[index].name = newTitle;
    }

    public void AddCategory(string categoryName) {
        this.categories.Add(new CategoryHeader(categoryName));
    }

    public void AddCategory(int index, string categoryName) {
        this.categories.Insert(index, new CategoryHeader(categoryName));
    }

    public void RemoveCategory(int index) {
        this.categories.RemoveAt(index);
    }

    public void RemoveCategory(string categoryName) {
        // Walks backwards so removals don't shift unvisited indices; every category with the name
        // is removed.
        for (int i = this.categories.Count - 1; i >= 0; i--) {
            if (this.categories[i].name == categoryName) {
                this.RemoveCategory(i);
            }
        }
    }

    /*
     * Open / Close category functions
     */
    public void ToggleCategory(string categoryName) {
        this.ToggleCategory(categoryName, this.animateSelections);
    }

    public void ToggleCategory(int index) {
        this.ToggleCategory(index, this.animateSelections);
    }

    /// <summary>
    /// Only the first category with the name is affected; an unknown name does nothing.
    /// </summary>
    public void ToggleCategory(string categoryName, bool animate) {
        for (int i = 0; i < this.categories.Count; i++) {
            if (this.categories[i].name == categoryName) {
                this.ToggleCategory(i, animate);
                break;
            }
        }
    }

    public void ToggleCategory(int index, bool animate) {
        this.OpenOrCloseCategory(!this.categories[index].open, index, animate);
    }

    public void OpenOrCloseCategory(bool open, string categoryName) {
        for (int i = 0; i < this.categories.Count; i++) {
            if (this.categories[i].name == categoryName) {
                this.OpenOrCloseCategory(open, i, this.animateSelections);
                break;
            }
        }
    }

    public void OpenOrCloseCategory(bool open, int index) {
        this.OpenOrCloseCategory(open, index, this.animateSelections);
    }

    public void OpenOrCloseCategory(bool open, string categoryName, bool animate) {
        for (int i = 0; i < this.categories.Count; i++) {
            if (this.categories[i].name == categoryName) {
                this.OpenOrCloseCategory(open, i, animate);
                break;
            }
        }
    }

    public void OpenOrCloseCategory(bool open, int index, bool animate) {
        // A category mid-animation ignores further requests until Update finishes its animation.
        if (this.categories[index].isAnimating) {
            return;
        }

        // In single-open mode, opening is refused while any animation runs, but closing still
        // proceeds; the recursive closes below depend on that, since isAnimating is already set by
        // then.
        if (!this.allowMultipleOpen && this.isAnimating) {
            if (open) {
                return;
            }
        }

        // Acts only on a real change. Resetting currentTime restarts the clock; with animate false
        // the category is marked not animating and Draw switches it at once.
        if (open && !this.categories[index].open || !open && this.categories[index].open) {
            this.categories[index].open = open;
            this.categories[index].currentTime = 0f;
            this.categories[index].isAnimating = animate;
            this.isAnimating = animate;

            if (open) {
                this.selectedIndex = index;
                if (!this.allowMultipleOpen) {
                    for (int i = 0; i < this.categories.Count; i++) {
                        if (i != index) {
                            // Each close goes through the same checks, so categories already
                            // closed or still animating are left alone.
                            this.OpenOrCloseCategory(false, i, animate);
                        }
                    }
                }
            }
        }
    }

    public void ClearCategories() {
        this.categories.Clear();
    }

    public void Update() {
        // Must run once per frame, since the clocks advance only here and without it animations
        // never end; at 0.5 s and 60 frames per second a category animates for about 31 frames.
        foreach(CategoryHeader header in this.categories) {
            if (header.isAnimating) {
                header.currentTime += Time.deltaTime;
                if (header.currentTime > this.categoryAnimationTime) {
                    header.isAnimating = false;
                    this.isAnimating = false;
                }
            }
        }
    }

    public float Draw(float areaWidth, DrawCategoryHeader headerCallback, DrawCategoryContent contentCallback) {
        // Sizes are fractions of screen height: at 1000 px the defaults give 100 px headers and 10
        // px margins.
        float  categoryHeightPx         = this.categoryHeightFract         * Screen.height;
        float  categorySelectedHeightPx = this.categorySelectedHeightFract * Screen.height;
        float  categoryHeightMarginPx   = this.categoryHeightMarginFract   * Screen.height;

        float yOffset = 0f;

        GUILayout.BeginVertical();
        for (int i = 0; i < this.categories.Count; i++) {
            bool open        = this.categories[i].open;
            // Read before the header callback, which may toggle the category; this pass still
            // draws the old state.
            bool isAnimating = this.categories[i].isAnimating;

            // draw all the categories!
            if (i != 0) {
                GUILayout.Space(categoryHeightMarginPx);
                yOffset += categoryHeightMarginPx;
            }

            // Open categories use the selected header height.
            float    currCategoryHeightPx = open? categorySelectedHeightPx : categoryHeightPx;
            Rect   currCategoryHeightArea = new Rect(0, yOffset, areaWidth, currCategoryHeightPx);

            GUILayout.BeginArea(currCategoryHeightArea);
            if (headerCallback(i, this.categories[i].name, open, currCategoryHeightArea)) {
                this.ToggleCategory(i, this.animateSelections);
            }
            GUILayout.EndArea();
            // Reserving the same space keeps GUILayout in step with the manually placed areas
            // tracked by yOffset.
            GUILayout.Space(currCategoryHeightPx);
            yOffset += currCategoryHeightPx;

            // Fraction of the animation done, e.g. 0.25 s of 0.5 s gives 0.5.
            float percentAnimationTimeDone = this.categories[i].currentTime / this.categoryAnimationTime;
            // A closing category stays drawn until its animation ends, shrinking by one minus the
            // blend value.
            if (open || isAnimating) {

                Rect contentRect = new Rect(0, yOffset, areaWidth, this.categories[i].totalHeight);
                if (isAnimating) {
                    if (open) {
                        contentRect.height *= this.interpolationStrategy.BlendValue(percentAnimationTimeDone);
                    }
                    else {
                        contentRect.height *= (1f - this.interpolationStrategy.BlendValue(percentAnimationTimeDone));
                    }
                }

                GUILayout.BeginArea(contentRect);
                // The callback sees the possibly shrunken rect but reports the full height, which
                // sizes the next frame.
                this.categories[i].totalHeight = contentCallback(i, contentRect);
                GUILayout.EndArea();
                GUILayout.Space(contentRect.height);

                yOffset += contentRect.height;
            }



        }


        GUILayout.EndVertical();

        // Total height of headers, margins and visible content.
        return yOffset;
    }
}
