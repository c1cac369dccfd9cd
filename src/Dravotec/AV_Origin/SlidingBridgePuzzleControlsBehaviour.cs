/*
 * Hides the lever renderer while its bridge section is broken and shows it otherwise, writing only
 * when the visible state is out of date.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
	public class SlidingBridgePuzzleControlsBehaviour : MonoBehaviour {
		[SerializeField]
		private SlidingBridgePuzzleBridgeSection _bridge;
		[SerializeField]
		private Renderer _leverRenderer;
		
		void Awake() {
		}
		
		void Update() {
			if (_leverRenderer.enabled == _bridge.IsBroken) {
				_leverRenderer.enabled = !_bridge.IsBroken;
			}
		}
	}
}
