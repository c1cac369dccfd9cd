/*
 * Stores tab titles and a selected index and lays the tabs out in equal slots along a row or
 * column inside a GUILayout area. Insert and remove calls adjust the index so the same tab stays
 * selected where possible. Draw hands each slot to a caller-supplied delegate, and a true return
 * selects that tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TabBarView
{
    public TabBarView() : this(new List<string>())
    {
    }

    public TabBarView(string[] tabs) : this(new List<string>(tabs))
    {
    }

    /// <summary>
    /// The list passed in is stored as given, not copied.
    /// </summary>
    public TabBarView(List<string> tabs)
    {
        this.tabs = tabs;
    }

    public int SelectedIndex
    {
        get { return selectedIndex; }
    }

    public bool HorizontalTabs
    {
        get { return horizontalTabs; }
        set { horizontalTabs = value; }
    }

    /// <summary>
    /// Spacing on each side of a tab, as a fraction of the whole area's width (horizontal) or
    /// height (vertical).
    /// </summary>
    public float TabMarginsFract
    {
        get { return tabMarginsFract; }
        set { tabMarginsFract = value; }
    }

    public void SetTabTitle(int index, string newTitle)
    {
        tabs[index] = newTitle;
    }

    public void AddTab(string tabName)
    {
        tabs.Add(tabName);
    }

    public void AddTab(int index, string tabName)
    {
        // Inserting at or before the selected tab shifts it up by one, so the index is raised to
        // follow it. In tabs A, B, C with B selected (1), inserting at 0 moves B to 2 and selects
        // 2. In an empty list the index stays 0, so the new tab becomes selected.
        bool modSelectedIndex = index <= selectedIndex && tabs.Count > 0;
        tabs.Insert(index, tabName);
        if (modSelectedIndex)
        {
            SelectTab(selectedIndex + 1);
        }
    }

    public void SelectTab(int index)
    {
        selectedIndex = index;
    }

    /// <summary>
    /// Selects the first tab with an equal title; if none matches, the selection is unchanged.
    /// </summary>
    public void SelectTab(string tabName)
    {
        for (int i = 0; i < tabs.Count; i++)
        {
            if (tabs[i].Equals(tabName))
            {
                SelectTab(i);
                break;
            }
        }
    }

    public void RemoveTab(int index)
    {
        // Removing the selected tab moves the selection to 0. Removing one before it shifts the
        // index down: with 2 selected, removing 0 selects 1.
        bool modSelectedIndex = index <= selectedIndex;
        bool selIsZero = index == selectedIndex;
        tabs.RemoveAt(index);
        if (selIsZero)
        {
            SelectTab(0);
        }
        else if (modSelectedIndex)
        {
            SelectTab(selectedIndex - 1);
        }
    }

    public void RemoveTab(string tabName)
    {
        // Walks backwards so removals do not shift indices not yet visited; every tab with the
        // title is removed.
        for (int i = tabs.Count - 1; i >= 0; i--)
        {
            if (tabs[i].Equals(tabName))
            {
                RemoveTab(i);
            }
        }
    }

    public void ClearTab()
    {
        tabs.Clear();
        selectedIndex = 0;
    }

    /// <summary>
    /// Header rectangles are relative to area because they are nested inside BeginArea.
    /// </summary>
    public void Draw(Rect area, DrawTabHeader headerCallback)
    {
        GUILayout.BeginArea(area);

        int tabCount = tabs.Count;
        float tabSize;
        float tabSpacing;
        if(HorizontalTabs)
        {
            tabSpacing = tabMarginsFract * area.width;
            // Example: width 300, three tabs, margin fraction 0.1 gives spacing 30 and tabSize 100
            // - 60 = 40.
            tabSize = (area.width / tabCount) - (2.0f * tabSpacing);
        }
        else
        {
            tabSpacing = tabMarginsFract * area.height;
            tabSize = (area.height / tabCount) - (2.0f * tabSpacing);
        }

        for (int i = 0; i < tabs.Count; i++)
        {
            Rect headerArea;
            if (HorizontalTabs)
            {
                // Each slot is tabSize plus two spacings wide, with the tab centred in it; in the
                // example above, tab 1 starts at 40 + 60 + 30 = 130.
                headerArea = new Rect
                    (
                        i * tabSize + i * 2 * tabSpacing + tabSpacing,
                        0,
                        tabSize,
                        area.height
                    );
            }
            else
            {
                headerArea = new Rect
                    (
                        0,
                        i * tabSize + i * 2 * tabSpacing + tabSpacing,
                        area.width,
                        tabSize
                    );
            }

            GUILayout.BeginArea(headerArea);
            // A true return from the delegate selects tab i; with no tabs the loop draws nothing.
            if( headerCallback(i, tabs[i], i==selectedIndex, headerArea) )
            {
                selectedIndex = i;
            }
            GUILayout.EndArea();
        }

        GUILayout.EndArea();
    }


    private List<string> tabs;
    private int selectedIndex;
    private bool horizontalTabs = true;
    private float tabMarginsFract = 0.0f;

    /// <summary>
    /// Returns true when the header should become the selected tab.
    /// </summary>
    public delegate bool DrawTabHeader(int tabID, string name, bool isSelected, Rect area);
}
