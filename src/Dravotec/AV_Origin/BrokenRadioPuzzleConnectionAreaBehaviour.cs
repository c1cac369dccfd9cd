/*
 * Holds a list of two-wire connection setups for a radio puzzle and tracks which one is active,
 * stepping forward or back through them with wraparound. Queries look up the in index and out
 * index of wire 0 or 1 in the active setup. Every change of setup, selection or completion raises
 * an event for listeners. Start resets to setup 0 so that listeners receive the initial wiring.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class BrokenRadioPuzzleConnectionAreaBehaviour : MonoBehaviour, IBrokenRadioPuzzleConnectionArea
	{
		[SerializeField]
		[Header("Config")]
		private BrokenRadioPuzzleWireSetup[] _wireConfiguration;

		
		public event EventHandler<EventArgs> OnSelectionChangedEvent;
		public event EventHandler<EventArgs> OnWiresChangedEvent;
		public event EventHandler<EventArgs> OnPuzzleCompletedEvent;


		public bool IsSelected
		{
			get;
			private set;
		}
		
		public int NumberOfWires
		{
			get { return 2; }
		}
		
		private int _currentWireSetup;


		public int GetInIndexForInIndex(int index)
		{
			return _wireConfiguration[_currentWireSetup].GetInForIndex(index);
		}

		public int GetOutIndexForInIndex(int index)
		{
			return _wireConfiguration[_currentWireSetup].GetOutForIndex(index);
		}

		public bool IsInIndexConnected(int index)
		{
			// True if either wire of the active setup starts at this in index.
			for (int i = 0; i < NumberOfWires; i++)
			{
				if (_wireConfiguration[_currentWireSetup].GetInForIndex(i) == index)
				{
					return true;
				}
			}

			return false;
		}

		private void Awake()
		{

		}

		private void Start()
		{
			ResetWires();
		}
		
		public void ResetWires()
		{
			_currentWireSetup = 0;
			EventHelper.RaiseEvent(this, OnWiresChangedEvent, EventArgs.Empty);
		}

		public void SetNextWires()
		{
			// Needs at least one setup, or % throws DivideByZeroException. With 3 setups, index 2
			// becomes 3 % 3 = 0.
			_currentWireSetup = ++_currentWireSetup % _wireConfiguration.Length;
			EventHelper.RaiseEvent(this, OnWiresChangedEvent, EventArgs.Empty);
		}

		public void SetPrevWires()
		{
			// Adding the length before % keeps the result non-negative: with 3 setups, 0 becomes
			// (-1 + 3) % 3 = 2.
			_currentWireSetup = (--_currentWireSetup + _wireConfiguration.Length) % _wireConfiguration.Length;
			EventHelper.RaiseEvent(this, OnWiresChangedEvent, EventArgs.Empty);
		}

		public void SetSelected(bool selected)
		{
			IsSelected = selected;
			EventHelper.RaiseEvent(this, OnSelectionChangedEvent, EventArgs.Empty);
		}

		public void PuzzleCompleted()
		{
			EventHelper.RaiseEvent(this, OnPuzzleCompletedEvent, EventArgs.Empty);
		}
	}

	[Serializable]
	public class BrokenRadioPuzzleWireSetup
	{
		[SerializeField]
		private int _firstInIndex;

		[SerializeField]
		private int _firstOutIndex;

		[SerializeField]
		private int _secondInIndex;

		[SerializeField]
		private int _secondOutIndex;

		public int GetInForIndex(int index)
		{
			if (index == 0)
				return _firstInIndex;
			if (index == 1)
				return _secondInIndex;
			// Only wire indices 0 and 1 exist; any other value, including a negative one, throws.
			throw new ArgumentException("Index cannot be larger than the number of wires.");
		}

		public int GetOutForIndex(int index)
		{
			if (index == 0)
				return _firstOutIndex;
			if (index == 1)
				return _secondOutIndex;
			throw new ArgumentException("Index cannot be larger than the number of wires.");
		}
	}
}
