/*
 * Declares a drawable, updatable bar section that holds a read-only list of buttons. The buttons
 * are laid out within a rectangle using margin and scroll-bar fractions and one of four button
 * alignments.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace Dravotec.UI
{
	public enum ButtonBarSectionButtonAlignments
	{
		EXACT_FIT,
		STRETCH_ALIGN_LEFT,
		STRETCH_ALIGN_RIGHT,
		STRETCH_ALIGN_CENTER
	}

	public interface IButtonBarSection
	{
		ReadOnlyCollection<Button> Buttons { get; }

		Rect DrawArea { get; set; }
		bool DrawSection { get; set; }
		float ScrollBarSizeFraction { get; set; }
		ButtonBarSectionButtonAlignments ButtonAlignment { get; set; }
		float ButtonMarginFraction { get; set; }
		float TopMarginFraction { get; set; }
		float Width { get; }

		void ClearButtons();
		void Draw();
		void Update();
	}
}
