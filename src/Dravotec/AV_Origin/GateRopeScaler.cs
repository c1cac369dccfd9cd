/*
 * After each update, stretches this object along local Y to span the distance to a target, and
 * scales the texture tiling by the same factor.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
public class GateRopeScaler : MonoBehaviour
{
	private const float _defaultRopeLength = 6.2143f;

	[SerializeField]
	private Renderer _selfRenderer;

	[SerializeField]
	private Transform _targetTransform;

	private Transform _selfTransform;

	private void Awake()
	{
		_selfTransform = GetComponent<Transform>();
	}

	private void LateUpdate()
	{
		var distance = Vector3.Distance(_targetTransform.position, _selfTransform.position);
		// Example: a distance of 6.3343 gives (6.3343 - 0.12) / 6.2143 = 1, the unscaled length.
		var scaleModifier = (distance - 0.12f) / _defaultRopeLength;
		_selfTransform.localScale = new Vector3(1f, scaleModifier, 1f);
		_selfRenderer.material.mainTextureScale = new Vector2(1f, scaleModifier);
	}
}
}
