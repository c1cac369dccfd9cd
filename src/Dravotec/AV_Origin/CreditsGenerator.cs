/*
 * Builds the credits list at Awake by instantiating one category item for each configured entry,
 * in array order, under a parent transform. Each title comes from a localization key in the
 * "interface" table. An optional literal postfix is added after the title.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class CreditsGenerator : MonoBehaviour
	{
		[global::System.Serializable]
		private class CategorySettings
		{
			public string categoryLocalizationKey;

			public string categoryTitlePostfix;

			public string[] categoryNames;
		}

		[SerializeField]
		private Transform _parentTransform;

		[SerializeField]
		private CreditsCategoryItem _categoryPrefab;

		[Header("Credits")]
		[SerializeField]
		private CategorySettings[] _categorySettings;

		private void Awake()
		{
			for (int i = 0; i < _categorySettings.Length; i++)
			{
				InstantiateCategory(_categorySettings[i]);
			}
		}

		private void InstantiateCategory(CategorySettings settings)
		{
			CreditsCategoryItem creditsCategoryItem = Object.Instantiate(_categoryPrefab);
			creditsCategoryItem.transform.SetParent(_parentTransform, worldPositionStays: false);
			// The local transform is reset after parenting so each item sits at the parent's
			// origin with unit rotation and scale.
			creditsCategoryItem.transform.localPosition = Vector3.zero;
			creditsCategoryItem.transform.localRotation = Quaternion.identity;
			creditsCategoryItem.transform.localScale = Vector3.one;
			IString iString = new LocalizedString(settings.categoryLocalizationKey, "interface");
			// A null or empty postfix uses the localized title alone; otherwise the title and
			// postfix are combined with the format "{0} {1}", so a postfix "II" is appended after
			// a space.
			creditsCategoryItem.InitializeCategory(string.IsNullOrEmpty(settings.categoryTitlePostfix) ? iString : CompositeString.Create("{0} {1}", iString, new StaticString(settings.categoryTitlePostfix)), settings.categoryNames);
		}
	}
}
