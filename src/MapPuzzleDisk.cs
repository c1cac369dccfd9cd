/*
 * A map puzzle disk that highlights by swapping materials and remembers its world position from
 * Start. Place moves it to a slot's position and Return moves it back to the remembered one.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class MapPuzzleDisk : MapPuzzleDiskSelectable 
{
	/// <summary>
	/// FormerlySerializedAs keeps values saved under the old field name renderer; Start replaces
	/// the field with this object's Renderer anyway.
	/// </summary>
	[FormerlySerializedAs("renderer")] public Renderer myRenderer;
	public Material StandardMat;
	public Material HighlightMat;
	public int correctAns;
	private float StartX;
	private float StartY;
	private float StartZ;
	public bool isPlaced = false;
	public bool deployed = false;
    
    public override bool IsPlaced
    {
        get 
		{ 
			return isPlaced; 
		}
	}

	public override int CorrectAns
    {
		get 
		{ 
			return correctAns; 
		}
	}

	public override bool Deployed
    {
		get 
		{ 
			return deployed; 
		}
		set
        {
			deployed = value;
        }
	}

	public virtual void Start()
    {
		myRenderer = GetComponent<Renderer>();
		// Recorded once, so Return goes back to where the disk stood at scene start.
		StartX = transform.position.x;
		StartY = transform.position.y;
		StartZ = transform.position.z;
	}

	public override void SelectedUpdate()
    {
		
	}

	public override void SetSelected()
	{
		myRenderer.material = HighlightMat;
	}

	public override void UnsetSelected() 
	{
		myRenderer.material = StandardMat;
	}

	public override void Place(float x, float y, float z)
    {
		transform.position = new Vector3(x, y, z);
    }

	public override void Return()
    {
		transform.position = new Vector3(StartX, StartY, StartZ);
    }
}
