using UnityEngine;

/// <summary>
/// A lock pin that rises by liftHeight along its local up axis once lifted; CurrentUpPercent tells
/// how far it has risen, so its spring can compress with it.
/// </summary>
public class LockpickPin : Dravotec.AV_Origin.LockpickPinSelectable
{
	public Renderer myRenderer;
	public Material StandardMat;
	public Material HighlightMat;

	public float liftHeight = 0.01f;
	/// <summary>
	/// Percent per second.
	/// </summary>
	public float liftSpeed = 200f;

	private Vector3 _startLocalPosition;
	private bool _isLifting;

	public float CurrentUpPercent { get; private set; }

	public override bool IsLifted
	{
		get { return CurrentUpPercent >= 100f; }
	}

	void Start()
	{
		_startLocalPosition = this.transform.localPosition;
	}

	void Update()
	{
		if (_isLifting && !IsLifted)
		{
			CurrentUpPercent = Mathf.Min(100f, CurrentUpPercent + liftSpeed * Time.deltaTime);
			this.transform.localPosition = _startLocalPosition + Vector3.up * (liftHeight * CurrentUpPercent / 100f);
		}
	}

	public override void SetSelected()
	{
		myRenderer.material = HighlightMat;
	}

	public override void UnsetSelected()
	{
		myRenderer.material = StandardMat;
	}

	public override void Lift()
	{
		_isLifting = true;
	}
}
