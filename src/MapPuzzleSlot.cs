/*
 * A map puzzle slot that records the disk currently in it. Its coordinates are overwritten in
 * Start with its own world position, giving Place the point to move a disk to.
 */
using UnityEngine;

public class MapPuzzleSlot : MapPuzzleSlotSelectable 
{
	public float x;
	public float y;
	public float z;
	public MapPuzzleDisk stuffed; 

	public override float X
	{
		get 
		{ 
			return x; 
		}
	}

	public override float Y
    {
		get 
		{ 
			return y; 
		}
	}

	public override float Z
    {
		get 
		{ 
			return z; 
		}
	}

	public override MapPuzzleDisk Stuffed
    {
		get 
		{ 
			return stuffed; 
		}
		set 
		{
			stuffed = value;
		}
	}

	private void Start()
    {
		x = transform.position.x;
		y = transform.position.y;
		z = transform.position.z;
	}
}
