/*
 * Declares callbacks around drawing a bar section and each button, each given the area being
 * drawn.
 */
using UnityEngine;

namespace Dravotec.UI
{
	public interface IButtonBarSectionView
	{
		void OnDrawingSection( ButtonBarSection section, Rect area );
		void OnDrawingButton( Button button, Rect area );
		void OnButtonDrawed( Button button, Rect area );
	}
}
