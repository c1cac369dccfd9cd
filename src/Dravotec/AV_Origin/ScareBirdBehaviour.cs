/*
 * Sends messages to this GameObject's components to release a flock child when something enters
 * the trigger, and to bring it back after a random delay once the trigger is empty.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
public class ScareBirdBehaviour : TriggeredBehaviour
{
	[SerializeField] private float minLandDelay;

	[SerializeField] private float maxLandDelay;

	private bool isInTrigger;

	private bool landed;

	private float delay;

	private float landDelay;

	private void Start()
	{
		SendMessage("InstantLand");
		landed = true;
		landDelay = Random.Range(minLandDelay, maxLandDelay);
	}

	private void Update()
	{
		if (!landed && !isInTrigger)
		{
			delay += Time.deltaTime;
			if (delay >= landDelay)
			{
				SendMessage("DravotecGetFlockChild");
				landed = true;
			}
		}
	}

	protected override void OnGameTriggerEnter()
	{
		isInTrigger = true;
		SendMessage("DravotecReleaseFlockChild");
		landed = false;
	}

	protected override void OnGameTriggerExit()
	{
		isInTrigger = false;
		// Resetting here means the land delay counts only the time spent outside the trigger since
		// the last exit.
		delay = 0f;
	}
}
}
