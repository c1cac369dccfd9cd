/*
 * Fills one credits block: the title gets a localizable string and the names field lists the given
 * names, one per line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
	public class CreditsCategoryItem : MonoBehaviour
	{
		[SerializeField]
		private LocalizedText _categoryTitle;

		[SerializeField]
		private Text _namesField;

		private void Awake()
		{
		}

		public void InitializeCategory(IString category, string[] names)
		{
			_categoryTitle.SetLocalization(category);
			_namesField.text = string.Join(global::System.Environment.NewLine, names);
		}
	}
}
