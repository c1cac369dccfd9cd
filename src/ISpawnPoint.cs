using UnityEngine;

/// <summary>
/// Where and how something is spawned.
/// </summary>
public interface ISpawnPoint {
	Vector3 GetPosition();
	
	Quaternion GetRotation();
}
