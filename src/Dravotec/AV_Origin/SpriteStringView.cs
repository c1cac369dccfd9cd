/*
 * Builds a list of sprite-and-text rows under a parent transform, one instance of the item prefab
 * per entry. SetView clears every child of the parent before creating the new rows, and the same
 * clearing runs when this object is destroyed. Subclasses can send rows to another parent through
 * SetItemParent.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SpriteStringView : MonoBehaviour
    {
        [Header("Components")]
        [SerializeField]
        private SpriteStringViewItem _spriteStringPrefab;
        [SerializeField]
        private Transform _itemParent;

        private void Awake()
        {
        }

        private void OnDestroy()
        {
            DestroyItems();
        }

        public void SetView(TutorialSpriteStringContainer[] spriteStrings, bool enableFlexSpace)
        {
            // Removes any child of the parent, including ones not created here. Destroy is
            // deferred to the end of the frame, so old rows still count as children until then.
            DestroyItems();

            for (int i = 0; i < spriteStrings.Length; i++)
            {
                SpriteStringViewItem item = InstantiateItem();
                item.SetSpriteString(spriteStrings[i].ImageId, spriteStrings[i].TextKey, enableFlexSpace);
            }
        }

        protected void SetItemParent(Transform itemParent)
        {
            _itemParent = itemParent;
        }

        protected SpriteStringViewItem InstantiateItem()
        {
            SpriteStringViewItem item = Instantiate(_spriteStringPrefab);
            item.transform.SetParent(_itemParent);
            // SetParent keeps the world transform by default, so scale, position and rotation are
            // reset locally afterwards.
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            return item;
        }

        private void DestroyItems()
        {
            for (int i = _itemParent.childCount - 1; i >= 0; i--)
            {
                Destroy(_itemParent.GetChild(i).gameObject);
            }
        }
    }
}
