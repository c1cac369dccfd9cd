/*
 * Flips the enabled flag of every listed behaviour each time the accumulated frame time exceeds
 * the interval.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Behaviour which toggles chosen behaviours every x seconds.
    /// </summary>
	public class ComponentToggler : MonoBehaviour
	{
		[SerializeField]
		private Behaviour[] _behavioursToToggle;
		
		[SerializeField]
		private float _time = 0.25f;

		private float _currentTime;
		
		private void Update()
		{
			if (_behavioursToToggle == null) {
				return;
			}
			
			_currentTime += Time.deltaTime;
			
			if (_currentTime > _time) {
				// Subtracting rather than zeroing keeps the leftover time: with _time 0.25 and 0.3
				// accumulated, 0.05 carries into the next interval.
				_currentTime -= _time;
				
				for (int i = 0; i < _behavioursToToggle.Length; ++i) {
					_behavioursToToggle[i].enabled = !_behavioursToToggle[i].enabled;
				}
			}
		}
	}
}
