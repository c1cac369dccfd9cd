/*
 * Shows or hides a book object and mirrors that state in an animator bool. Each frame it fades
 * animator layer 1 toward full or zero weight.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
public class OxfordBookEquippable : MonoBehaviour
{
	private const int layerIndex = 1;
	private const float layerBlendDuration = 0.25f;

	[SerializeField]
	private GameObject _book;

	[SerializeField]
	private Animator _animator;

	public bool IsEquipped { get { return _book.activeSelf; } }

	private void Awake()
	{
		SetEquipped(false);
	}

	public void SetEquipped(bool equip)
	{
		_book.SetActive(equip);
		_animator.SetBool("OxfordBookEquipped", equip);
	}

	private void LateUpdate()
	{
		// A full blend takes 0.25 s: at a deltaTime of 0.05 the step is 0.2, so a weight of 0.9
		// becomes 1.1 and clamps to 1.
		var layerWeightDelta = (Time.deltaTime / layerBlendDuration) * (IsEquipped ? 1 : -1);
		_animator.SetLayerWeight(layerIndex, Mathf.Clamp01(_animator.GetLayerWeight(layerIndex) + layerWeightDelta));
	}
}
}
