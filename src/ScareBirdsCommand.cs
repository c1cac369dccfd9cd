/*
 * Sends a ScareAll message to a required game object when executed, leaving the work to whatever
 * components on that object handle the message.
 */
using System;
using UnityEngine;

public class ScareBirdsCommand : Command
{
	private readonly GameObject landingSpotControllerObject;
	
	public ScareBirdsCommand(GameObject landingSpotControllerObject)
	{
		if (landingSpotControllerObject == null) {
			throw new ArgumentNullException("landingSpotControllerObject");
		}
		
		this.landingSpotControllerObject = landingSpotControllerObject;
    }
    
	protected override void DoExecute()
	{
		landingSpotControllerObject.SendMessage("ScareAll");
	}
}
