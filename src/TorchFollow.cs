/*
 * Each frame places the left-hand IK target between the two torch targets by the blend value,
 * which Vector3.Lerp clamps to 0..1. For example, 0.5 gives the midpoint. Nothing moves while any
 * of the three references is missing.
 */
using UnityEngine;

public class TorchFollow : MonoBehaviour {
	
	[SerializeField]
	private Transform leftHandIK;
	[SerializeField]
	private Transform torchTargetA;
	[SerializeField]
	private Transform torchTargetB;


	public float torchABBlend;
	
	// Update is called once per frame
	void Update () 
	{
		if(leftHandIK && torchTargetA && torchTargetB)
		{
			leftHandIK.position = Vector3.Lerp(torchTargetA.position,torchTargetB.position,torchABBlend);
		}
		
	}
}
