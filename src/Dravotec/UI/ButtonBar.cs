using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Dravotec.UI
{
    /// <summary>
    /// A panel with control buttons with a background.
    /// </summary>
    public class ButtonBar
    {
		/// <summary>
		/// The button bar sections.
		/// </summary>
        private List<IButtonBarSection> sections = new List<IButtonBarSection>();
	
		/// <summary>
		/// The width of the section separators in fractions of the screen height.
		/// </summary>
        private float sectionSeparatorWidthFraction = 0.002f;

        public ButtonBar() { }

        /// <summary>
        /// Gets or sets the button bar's background style.
        /// </summary>
        /// <value>
        /// The background style.
        /// </value>
        public string BackgroundStyle { get; set; }

        /// <summary>
        /// Gets or sets the section separator style.
        /// </summary>
		/// <value>
		/// The style of background to use to separate sections.
		/// </value>
        public String SectionSeparatorStyle { get; set; }
		
		public float SectionSeparatorWidthFraction
		{
			get { return sectionSeparatorWidthFraction; }
			set { sectionSeparatorWidthFraction = value; }
		}

        /// <summary>
        /// A collection of all the sections
        /// </summary>
        public ReadOnlyCollection<IButtonBarSection> Sections
        {
            get { return sections.AsReadOnly(); }
        }

        /// <summary>
        /// Adds the given section to the button bar.
        /// </summary>
        public void AddSection(IButtonBarSection section)
        {
            sections.Add(section);
        }

        /// <summary>
        /// Inserts the given section at the given index.
        /// </summary>
        public void InsertSection(int index, IButtonBarSection section)
        {
            sections.Insert(index, section);
        }

        /// <summary>
        /// Removes the given setion from the button bar.
        /// </summary>
        public void RemoveSection(IButtonBarSection section)
        {
            sections.Remove(section);
        }

        /// <summary>
        /// Draws the button bar, using all sections from left to right.
        /// </summary>
        public void Draw(Rect area)
        {
            if (BackgroundStyle != null)
            {
                // The style is given by name and converted to a GUIStyle through the current skin.
                GUI.Label(area, GUIContent.none, (GUIStyle)BackgroundStyle);
            }

            Dictionary<IButtonBarSection, float> sectionWidths = new Dictionary<IButtonBarSection, float>();
            List<IButtonBarSection> autoWidthSections = new List<IButtonBarSection>();

            float remainingWidth = area.width;

            // Exact-fit sections claim their own content width first; the remaining width is then
            // split evenly between all other sections.
            foreach (var section in sections)
            {
                if (section.ButtonAlignment == ButtonBarSectionButtonAlignments.EXACT_FIT)
                {
                    // Each section can appear only once in the bar, since a second add of the same
                    // section throws here.
                    sectionWidths.Add(section, section.Width);
                    remainingWidth -= sectionWidths[section];
                }
                else
                {
                    autoWidthSections.Add(section);
                }
            }

            foreach ( var autoSection in autoWidthSections )
            {
                // Remaining width can be negative when exact-fit sections overflow the bar, and
                // the shared sections then get negative widths. E.g. an 800 px bar with a 300 px
                // exact-fit section and two others gives each of those 250 px.
                sectionWidths.Add(autoSection, remainingWidth / autoWidthSections.Count);
            }
			
			// Sections are laid out left to right; a hidden section still takes up its width.
			float nextSectionX = area.x;
            foreach (var section in sections)
            {
                Rect innerArea = new Rect(nextSectionX, area.y, sectionWidths[section], area.height);
                nextSectionX += sectionWidths[section];

                if (section.DrawSection)
                {
                    section.DrawArea = innerArea;
                    section.Draw();
                }
				
				// A separator follows every section but the last and shifts the following sections
				// right by its width, so the bar can extend past the given area by the separator
				// widths.
				if (SectionSeparatorStyle != null && section != sections[sections.Count - 1])
				{
					nextSectionX += Screen.height*sectionSeparatorWidthFraction;
					GUI.Label(new Rect(innerArea.xMax, innerArea.y, Screen.height*sectionSeparatorWidthFraction, innerArea.height),
					          GUIContent.none, (GUIStyle)SectionSeparatorStyle);
				}
            }
        }

        /// <summary>
        /// Updates the button bar's state.
        /// </summary>
        public void Update()
        {
            foreach (var section in sections)
            {
                section.Update();
            }
        }
    }
}
