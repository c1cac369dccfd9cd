/*
 * Swaps one set of rendered objects for another on a character. On Awake it gathers the
 * renderer-bearing objects under named children of both roots and hides the replacements. It then
 * rebinds every replacement skinned mesh onto same-named bones under the target root, destroys the
 * objects gathered under the replacement bone roots, and moves the replacement root under the
 * target. Change then hides the gathered target objects and shows the replacements, so it relies
 * on Awake having filled both arrays.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
public class ChangeClothesBehaviour : MonoBehaviour 
{
	[SerializeField] private GameObject _targetRoot;
	[SerializeField] private GameObject _replacementRoot;
	[SerializeField] private string[] _targetObjectNames;
	[SerializeField] private string[] _replacementObjectNames;
	[SerializeField] private string[] _replacementBonesRootNames;
	/// <summary>
	/// FillObjects compares each renderer's GameObject name against these names and leaves matches
	/// out of the gathered arrays; on the replacement side it also disables the matches.
	/// </summary>
	[SerializeField] private List<string> _excludedObjectNames;

	private GameObject[] _targetObjects;
	private GameObject[] _replacementObjects;
	private GameObject[] _replacementBonesRoots;

	private void Awake()
	{
		FillObjects(_targetRoot, _targetObjectNames, ref _targetObjects, false);
		FillObjects(_replacementRoot, _replacementObjectNames, ref _replacementObjects, true);
		FillObjects(_replacementRoot, _replacementBonesRootNames, ref _replacementBonesRoots, true);

		// Disable interfering objects.
		for (int i = 0; i < _replacementObjects.Length; i++)
		{
			_replacementObjects[i].SetActive(false);
		}

		// Mapping clothes bones to target bones.
		for (int i = 0; i < _replacementObjects.Length; i++)
		{
			// The true argument is needed because the replacement objects were disabled just
			// above, and inactive objects are otherwise skipped.
			SkinnedMeshRenderer[] skinnedRenderers = _replacementObjects[i].GetComponentsInChildren<SkinnedMeshRenderer>(true);

			for (int j = 0; j < skinnedRenderers.Length; j++)
			{
				// Bones are matched by name only, so the target hierarchy must use the same names;
				// a root bone with no match becomes null without a warning.
				Transform rootBone = _targetRoot.transform.FindChildRecursive(skinnedRenderers[j].rootBone.name);
				skinnedRenderers[j].rootBone = rootBone;
				Transform[] bones = new Transform[skinnedRenderers[j].bones.Length];
				for (int k = 0; k < bones.Length; k++)
				{
					Transform target = _targetRoot.transform.FindChildRecursive(skinnedRenderers[j].bones[k].name);
					bones[k] = target;
					if (target == null)
					{
						Debug.LogWarning("[ChangeClothesBehaviour] Missing bone: " + skinnedRenderers[j].bones[k].name);
					}
				}
				skinnedRenderers[j].bones = bones;
			}
		}

		for (int i = 0; i < _replacementBonesRoots.Length; i++)
		{
			// The renderers already point at target bones by this step, so destroying the
			// replacement skeleton leaves them bound to the target.
			GameObject.Destroy(_replacementBonesRoots[i]);
		}

		// For the sake of simplicity keeping replacement objects under target root.
		_replacementRoot.transform.SetParent(_targetRoot.transform);
	}

	public void Change()
	{
		for (int i = 0; i < _targetObjects.Length; i++)
		{
			_targetObjects[i].SetActive(false);
		}
		for (int i = 0; i < _replacementObjects.Length; i++)
		{
			_replacementObjects[i].SetActive(true);
		}
	}

	private void FillObjects(GameObject root, string[] objectNames, ref GameObject[] gameObjects, bool disableExcludesObjects)
	{
		List<GameObject> foundObjects = new List<GameObject>();
		for (int i = 0; i < objectNames.Length; i++)
		{
			// Without includeInactive only renderers active at Awake are gathered, and a renderer
			// found under two listed names is added twice.
			Renderer[] renderers = root.transform.FindChildRecursive(objectNames[i]).gameObject.GetComponentsInChildren<Renderer>();

			for (int j = 0; j < renderers.Length; j++)
			{
				if (!_excludedObjectNames.Contains(renderers[j].gameObject.name))
				{
					foundObjects.Add(renderers[j].gameObject);
				}
				else if (disableExcludesObjects)
				{
					renderers[j].gameObject.SetActive(false);
				}
			}
		}
		gameObjects = foundObjects.ToArray();
	}
}
}
