/*
 * Scene marker whose transform supplies the spawn position and rotation. In the editor it draws a
 * small sphere and a short forward line in gizmoColor.
 */
using UnityEngine;






public class SpawnPoint : MonoBehaviour, ISpawnPoint {
	
	private const float SpawnPointGizmoSize = 0.05f;
	public Color gizmoColor = Color.green;
	public bool enableObjectOnSpawn = true;
	
	#region ISpawnPoint implementation
	
	public Vector3 GetPosition(){
		return this.transform.position;
	}
	
	public Quaternion GetRotation(){
		return this.transform.rotation;
	}
	
	#endregion
	
	protected virtual void OnDrawGizmos(){
		Color oldColor = Gizmos.color;
		Gizmos.color = gizmoColor;
		Gizmos.DrawSphere(GetPosition(), SpawnPointGizmoSize);
		Gizmos.DrawLine(GetPosition(), GetPosition() + transform.forward * 0.25f);
		// Restores the previous gizmo color so gizmos drawn afterward are unaffected.
		Gizmos.color = oldColor;
	}
}
