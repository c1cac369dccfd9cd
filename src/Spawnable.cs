/*
 * Places this object at a spawn point by copying the point's position and rotation onto its
 * transform.
 */
using UnityEngine;




public class Spawnable : MonoBehaviour, ISpawnable {

	public Spawnable(){
	}
	
	#region ISpawnable implementation
	
	public virtual void Spawn(ISpawnPoint spawnpoint){
		transform.position = spawnpoint.GetPosition();
		transform.rotation = spawnpoint.GetRotation();
	}
	
	#endregion
}
