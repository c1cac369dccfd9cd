using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Manages GUI elements.
/// </summary>
public class HUD : MonoBehaviour, IGUIRenderTarget
{
    /// <summary>
    /// Orders elements by ascending depth, so a lower depth is drawn first and later elements are
    /// drawn over earlier ones.
    /// </summary>
    private class GUIElementDepthComparer : IComparer<GUIElementDepth>
    {
        #region IComparer implementation
        public int Compare(GUIElementDepth x, GUIElementDepth y)
        {
            return x.depth.CompareTo(y.depth);
        }
        #endregion
    }

    /// <summary>
    /// Pairs an element with its depth so the list can be sorted without the element knowing its
    /// own depth.
    /// </summary>
    private struct GUIElementDepth
    {
        public IGUIElement element;
        public int depth;
    }

    /// <summary>
    /// The GUISkin to use.
    /// </summary>
    public GUISkin skin;

    /// <summary>
    /// True only while OnGUI walks the element list; add and remove requests made during that walk
    /// are queued instead of changing the list being iterated.
    /// </summary>
    private bool drawingElements = false;

    //! The color to use to tint GUI elements when they are disabled.
    private Color defaultDisableColor = new Color(1, 1, 1, 2);

    private List<GUIElementDepth> elements = new List<GUIElementDepth>();
    private List<GUIElementDepth> elementsToAdd = new List<GUIElementDepth>();
    private List<IGUIElement> elementsToRemove = new List<IGUIElement>();

    /// <summary>
    /// Keyed by priority in ascending order; a priority key only stays while its list holds at
    /// least one texture.
    /// </summary>
    private SortedDictionary<int, List<RenderTexture>> renderTargetsPerPriority = new SortedDictionary<int, List<RenderTexture>>();
    
    private GUIElementDepthComparer elementsComparer = new GUIElementDepthComparer();

    /// <summary>
    /// A list of all GUI elements.
    /// </summary>
    public List<IGUIElement> HUDElements
    {
        // Returns a new list on every call, so changes to it do not affect the managed elements.
        get { return elements.ConvertAll<IGUIElement>(element => element.element); }
    }

    /// <summary>
    /// GUI elements that overrides all other elements.
    /// </summary>
    public IGUIElement OverrideElement { get; set; }

    /// <summary>
    /// Gets a value indicating whether the mouse is currently over any GUI element.
    /// </summary>
    public bool IsMouseOvered
    {
        get
        {
            // Input.mousePosition has its origin at the bottom left while GUI space has it at the
            // top left, so y is flipped before hit testing.
            Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            for (int i = 0; i < elements.Count; ++i)
            {
                if (elements[i].element.IsOverView(mousePosition.x, mousePosition.y))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Gets the GUI element that has the mouse over it.
    /// </summary>
    /// <value>The mouse overed element.</value>
    public IGUIElement MouseOveredElement
    {
        get
        {
            Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

            // Start checking from the end of the list since later elements are drawn over earlier ones.
            foreach (GUIElementDepth guiElement in elements.Reverse<GUIElementDepth>())
            {
                if (guiElement.element.IsOverView(mousePosition.x, mousePosition.y))
                {
                    return guiElement.element;
                };
            }
            return null;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is rendering to a render texture.
    /// </summary>
    public bool IsRenderingToRenderTexture
    {
        get { return renderTargetsPerPriority.Count > 0; }
    }

    /// <summary>
    /// Adds a new GUI element.
    /// </summary>
    /// <param name="element">The new GUI element.</param>
    /// <param name="depth">The depth at which to add the element</param>
    public void AddElement(IGUIElement element, int depth)
    {
        int index = elementsToAdd.FindIndex((elementToAdd) => (elementToAdd.element == element));

        // Removes in case the element is already scheduled for removal
        if (elementsToRemove.Contains(element))
        {
            // A pending removal is cancelled instead of queuing an add, so the element keeps its
            // existing entry and depth and the new depth is ignored.
            elementsToRemove.Remove(element);
        }
        // elements need to be added if: not in pending list and not present already in element list
        else if (index < 0 && !ContainsElement(element))
        {
            GUIElementDepth newElement = new GUIElementDepth();
            newElement.element = element;
            newElement.depth = depth;
            
            // we are drawing in the current list so shouldn't modify it
            if(drawingElements)
            {
                elementsToAdd.Add(newElement);
            }
            // not in element list so can just go in this time
            else
            {
                elements.Add(newElement);
                // Resorting after each direct add keeps the list in depth order; List.Sort is not
                // stable, so elements with equal depth can swap draw order.
                elements.Sort(elementsComparer);
            }
        }
    }

    /// <summary>
    /// Removes a GUI element.
    /// </summary>
    /// <param name="element">The element to remove.</param>
    public void RemoveElement(IGUIElement element)
    {
        // if we are drawing, the element needs to be removed later else it will experience weird effects
        if(drawingElements)
        {
            if(!elementsToRemove.Contains(element))
            {
                elementsToRemove.Add(element);
            }
        }
        // not drawing, so can remove element right away
        else
        {
            // Removes every entry for the element, including duplicates added with different
            // depths.
            elements.RemoveAll(e => e.element == element);
        }
    }

    /// <summary>
    /// Checks if an element is part of this instance.
    /// </summary>
    /// <returns><c>true</c>, if the element is part of this instance, <c>false</c> otherwise.</returns>
    /// <param name="element">The element to check for.</param>
    public bool ContainsElement(IGUIElement element)
    {
        return (elements.FindIndex((e)=>(e.element == element)) >= 0);
    }

    /// <summary>
    /// Adds a GUI render target.
    /// </summary>
    /// <param name="target">The render texture.</param>
    /// <param name="priority">The higher the priority, the earlier the elements are rendered to the render target. NOTE: Make sure to call this before Awake/Start on elements that you want rendered to the render target!</param>
    public void AddGUIRenderTarget(RenderTexture target, int priority)
    {
        // Several textures may share one priority; each priority gets its own list the first time
        // it is used.
        if(!renderTargetsPerPriority.ContainsKey(priority))
        {
            renderTargetsPerPriority.Add(priority, new List<RenderTexture>());
        }

        renderTargetsPerPriority[priority].Add(target);
    }

    /// <summary>
    /// Removes a GUI render target.
    /// </summary>
    /// <param name="target">The target to remove.</param>
    public void RemoveGUIRenderTarget(RenderTexture target)
    {
        // Keys are collected first because removing from a SortedDictionary while enumerating it
        // throws.
        List<int> priorityKeysToRemove = new List<int>();
        foreach (KeyValuePair<int, List<RenderTexture>> pair in renderTargetsPerPriority)
        {
            if(pair.Value.Contains(target))
            {
                pair.Value.Remove(target);
            }

            // Any priority left with an empty list is dropped, not only the one that held the
            // target, so IsRenderingToRenderTexture becomes false once the last texture is gone.
            if(pair.Value.Count == 0)
            {
                priorityKeysToRemove.Add(pair.Key);
            }
        }

        // remove that list
        foreach(int key in priorityKeysToRemove)
        {
            renderTargetsPerPriority.Remove(key);
        }
    }
    
    /// <summary>
    /// Checks if a GUI render target is currently being rendered to by this instance.
    /// </summary>
    /// <returns><c>true</c> if it is being rendered to, otherwise <c>false</c>.</returns>
    /// <param name="target">The render texture to check.</param>
    public bool ContainsGUIRenderTarget(RenderTexture target)
    {
        foreach (List<RenderTexture> renderTextures in renderTargetsPerPriority.Values)
        {
            foreach(RenderTexture renderTexture in renderTextures)
            {
                if (renderTexture == target)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Gets a currently used GUI render target (if any)
    /// </summary>
    /// <returns>The GUI render target(if rendering to RenderTarget, otherwise null)</returns>
    private RenderTexture GetGUIRenderTarget()
    {
        // Stays null when every registered texture is null, and OnGUI then draws to the current
        // target.
        RenderTexture target = null;

        // only change active render target if there is any to render to
        if (IsRenderingToRenderTexture)
        {
            // sorted dictonary, so just choose first item which will be the highest priority element
            foreach (List<RenderTexture> renderTextures in renderTargetsPerPriority.Values)
            {
                foreach(RenderTexture renderTexture in renderTextures)
                {
                    if(renderTexture != null)
                    {
                        target = renderTexture;
                        // This break leaves only the inner loop, so the outer loop goes on and a
                        // non-null texture at a later key replaces this one.
                        break;
                    }
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Raised by Unity each frame when drawing the GUI.
    /// </summary>
    private void OnGUI()
    {
        // A null skin leaves whatever GUI.skin is already set for this frame.
        if(skin != null)
        {
            GUI.skin = skin;

        }

        //### target rendering
        RenderTexture previousTarget = RenderTexture.active;

        // render screen to render target if not nothing is being rendered to render target
        if(IsRenderingToRenderTexture)
        {
            RenderTexture target = GetGUIRenderTarget();

            if(target != null)
            {
                // The previous active texture is restored at the end of OnGUI so other drawing
                // code is not left rendering into this texture.
                RenderTexture.active = target;

                // clear it since GUI doesn't on it's own, and shouldn't be required to pass this responsibility to user
                if(Event.current.type == EventType.Repaint)
                {
                    // Clearing only on Repaint matters because OnGUI also runs for layout and
                    // input events, and clearing on those would erase the texture mid-frame.
                    GL.Clear(false, true, new Color(0, 0, 0, 0));
                }
            }
        }
        
        //### GUIElement rendering
        // if a GUI element overrides others, draw that one only
        if(OverrideElement != null)
        {
            // setup per element
            GUI.enabled = true;
            GUI.color = Color.white;
            GUI.skin = skin;
            
            if(OverrideElement != null)
            {
                OverrideElement.Draw();
            }
        }
        // Draw for all elements
        else
        {
            // Guards the loop below so AddElement and RemoveElement queue their changes until
            // Update.
            drawingElements = true;
            
            // find the element (if any) the mouse is overing
            IGUIElement mouseOveredElement = MouseOveredElement;
            
            // Ascending depth order means the highest depth is drawn last and appears on top.
            foreach (GUIElementDepth guiElement in elements)
            {
                // disable GUI for all elements but a possible MouseOveredElement so it looks like it's on top!
                GUI.enabled = (mouseOveredElement == null) || (mouseOveredElement == guiElement.element);
                GUI.color = (GUI.enabled ? Color.white : defaultDisableColor);
                GUI.skin = skin;

                // Entries with a null element are skipped here but not in IsMouseOvered or Update,
                // which call into the element directly.
                if (guiElement.element != null)
                {
                    guiElement.element.Draw();
                }
            }

            drawingElements = false;
        }

        //### end target rendering
        RenderTexture.active = previousTarget;
    }
    
    /// <summary>
    /// Raised by Unity every frame.
    /// </summary>
    private void Update()
    {
        // do removal first, so items doesn't accidently exist if both remove and then add is scheduled for an item
        while (elementsToRemove.Count > 0)
        {
            // remove all with same element
            elements.RemoveAll((element) => (element.element == elementsToRemove[0]));

            // the element has been removed, so remove from pending list
            elementsToRemove.RemoveAt(0);
        }

        //### process element list
        while(elementsToAdd.Count > 0)
        {
            // Removals are applied before adds, so an element both removed and re-added in the
            // same frame ends up present.
            elements.Add(elementsToAdd[0]);
            elementsToAdd.RemoveAt(0);

            // resort after each add since element might not be added in proper depth order, supports adding elements in OnGUI even though this is bad style
            elements.Sort(elementsComparer);
        }
        
        // Update GUI elements
        if (OverrideElement != null)
        {
            // While an override element is set, only it is updated; the other elements neither
            // draw nor update.
            OverrideElement.OnUpdate();
        }
        else
        {
            for (int i = 0; i < elements.Count; ++i)
            {
                elements[i].element.OnUpdate();
            }
        }
    }
}
