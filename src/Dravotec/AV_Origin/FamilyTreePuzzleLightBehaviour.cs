/*
 * Combines the light settings currently selected on a set of puzzle disks into one coloured beam,
 * and checks that beam against a configured solution. Start subscribes to each disk's value event
 * and builds the beam once; after that, every disk change rebuilds it through UpdateLight. Update
 * fades the beam strength in and out and toggles the inner and outer beam objects by the enabling
 * conditions. It also rebuilds the beam whenever those conditions begin to pass. A match of target
 * and colours stamps the solve time and raises OnLightCorrectEvent.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class FamilyTreePuzzleLightBehaviour : MonoBehaviour
	{

		public event ContextEventHandler<FamilyTreePuzzleLightBehaviour> OnLightCorrectEvent;

		/// <summary>
		/// True only when every condition passes; an empty condition array counts as enabled.
		/// </summary>
		private bool LightEnabled {
			get {
				for (int i = 0; i < _lightEnabledConditions.Length; i++)
				{
					if (!_lightEnabledConditions[i].Passes)
						return false;
				}
				return true;
			}
		}

		[Header("Light settings")]
		[SerializeField] private Condition[] _lightEnabledConditions;

		[SerializeField] private Transform[] _innerLightBeams;
		[SerializeField] private Transform[] _lightBeams;

		[SerializeField] private Material _redMat;
		[SerializeField] private Material _blueMat;
		[SerializeField] private Material _greenMat;
		[SerializeField] private Material _yellowMat;
		[SerializeField] private Material _magentaMat;

		[Header("Disk settings")]
		[SerializeField] private FamilyTreePuzzleDisk[] _disks;

		[Header("Solution")]
		[SerializeField] private Transform _correctTarget;
		[SerializeField] private bool _solutionRedEnabled;
		[SerializeField] private bool _solutionBlueEnabled;
		[SerializeField] private bool _solutionYellowEnabled;

		private bool _lightWasEnabled;
		private float _lightBeamStrength;
		/// <summary>
		/// Time of the last matching configuration; float.MaxValue means not yet solved, which
		/// keeps the fade-in window open.
		/// </summary>
		private float _solvedTime = float.MaxValue;

		private void Awake()
		{
		}

		private void Start()
		{
			for (int i = 0; i < _disks.Length; i++)
			{
				if (_disks[i] != null)
					_disks[i].OnDiskValueChangedEvent += HandleDiskValueChangedEvent;
			}

			UpdateLight();
		}

		private void OnDestroy()
		{
			for (int i = 0; i < _disks.Length; i++)
			{
				if (_disks[i] != null)
					_disks[i].OnDiskValueChangedEvent -= HandleDiskValueChangedEvent;
			}
		}

		private void Update()
		{
			bool lightEnabled = LightEnabled;
			// Strength moves at half a unit per second, so a full fade takes two seconds. It rises
			// while the light is enabled and until three seconds after a solve, and falls
			// otherwise. Unsolved, MaxValue + 3 is still above Time.time, so it keeps rising;
			// solved at 10 s, it starts falling at 13 s.
			_lightBeamStrength = Mathf.Clamp01(_lightBeamStrength + Time.deltaTime / 2f * ((lightEnabled && _solvedTime + 3f > Time.time) ? 1 : -1));
			if (!LightEnabled)
			{
				_lightWasEnabled = false;
				for (int i = 0; i < _lightBeams.Length; i++)
				{
					_lightBeams[i].gameObject.SetActive(false);
				}
			}
			else
			{
				// The beam is refreshed each time the conditions start to pass, because disk changes
				// may have come in while it was off.
				if (!_lightWasEnabled)
				{
					_lightWasEnabled = true;
					UpdateLight();
				}

				_redMat.SetFloat("_Strength", _lightBeamStrength);
				_blueMat.SetFloat("_Strength", _lightBeamStrength);
				_greenMat.SetFloat("_Strength", _lightBeamStrength);
				_yellowMat.SetFloat("_Strength", _lightBeamStrength);
				_magentaMat.SetFloat("_Strength", _lightBeamStrength);
			}

			// Inner beams follow the conditions alone, whether or not the coloured beam is shown.
			for (int i = 0; i < _innerLightBeams.Length; i++)
			{
				_innerLightBeams[i].gameObject.SetActive(lightEnabled);
			}
		}

		private void UpdateLight()
		{
			bool red = false;
			bool blue = false;
			bool yellow = false;
			Transform target = null;
			// A disk whose selected setting carries a target decides which beam lights and adds no
			// colour; if several do, the last one wins. All other disks add their colour flags.
			for (int i = 0; i < _disks.Length; i++)
			{
				FamilyTreePuzzleDisk.LightSetting setting = _disks[i].SelectedLightSetting;
				if (setting.targetModifier != null)
				{
					target = setting.targetModifier;
				}
				else 
				{
					if (setting.colorModifier == FamilyTreePuzzleDisk.LightColorModifier.Red)
						red = true;
					if (setting.colorModifier == FamilyTreePuzzleDisk.LightColorModifier.Blue)
						blue = true;
					if (setting.colorModifier == FamilyTreePuzzleDisk.LightColorModifier.Yellow)
						yellow = true;
				}
			}

			// Mix table: red with blue gives magenta, with or without yellow; red with yellow
			// gives the yellow material; red alone gives red. Without red, any yellow gives green
			// and blue alone gives blue; no colour leaves the material null.
			Material targetMat = null;
			if (red)
			{
				if (blue)
					targetMat = _magentaMat;
				else if (yellow)
					targetMat = _yellowMat;
				else
					targetMat = _redMat;
			}
			else if (yellow)
				targetMat = _greenMat;
			else if (blue)
				targetMat = _blueMat;

			// Expects at least one disk to supply a target; with none, target is still null here.
			target.GetComponent<Renderer>().material = targetMat;

			for (int i = 0; i < _lightBeams.Length; i++)
			{
				// Only the beam that is the chosen target stays active.
				_lightBeams[i].gameObject.SetActive(_lightBeams[i] == target);
			}

			// Solved only when the target matches and each colour flag equals its solution flag
			// exactly, so an extra colour also fails.
			if (target == _correctTarget && red == _solutionRedEnabled && blue == _solutionBlueEnabled && yellow == _solutionYellowEnabled)
			{
				_solvedTime = Time.time;
                EventHelper.RaiseEvent(this, OnLightCorrectEvent);
            }
		}

		private void HandleDiskValueChangedEvent(FamilyTreePuzzleDisk disk)
		{
			UpdateLight();
		}
	}
}
