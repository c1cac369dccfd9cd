/*
 * Each frame, places a reticle where the camera's forward ray hits a collider, or near the far
 * clip plane when nothing is hit. It then turns the reticle to face the camera and scales it with
 * distance.
 */
using UnityEngine;
using System;

public class Reticle : MonoBehaviour 
{
    public CameraBehaviour CameraFacing;

    private Vector3 originalScale;

    void Start()
    {
        if (CameraFacing == null)
        {
            throw new ArgumentNullException("CameraFacing");
        }

        originalScale = transform.localScale;
    }
	
	void Update () 
    {
        if (CameraFacing == null || !CameraFacing.Initialized || !CameraFacing.Enabled)
        {
            return;
        }

        var camera = CameraFacing.Camera;
        RaycastHit hitInfo;
        float distance;
        if (Physics.Raycast(new Ray(camera.BaseTransform.position, camera.BaseTransform.rotation * Vector3.forward), out hitInfo))
        {
            distance = hitInfo.distance;
        }
        else
        {
            // Taking 95% keeps the reticle inside the far clip plane.
            distance = camera.FarClip * 0.95f;
        }

        transform.position = camera.BaseTransform.position + (camera.BaseTransform.rotation * Vector3.forward * distance);

        transform.LookAt(camera.BaseTransform.position);
        // LookAt turns the forward axis toward the camera; the half turn points it away.
        transform.Rotate(0.0f, 180.0f, 0.0f);

        //Use to ensure that the reticle is always nice and big.
        if (distance < 10.0f)
        {
            // At distance 1 the scale becomes 2.84, at 5 it becomes 5.17, and near 10 the boost is
            // almost nothing, so the curve joins the unboosted scale smoothly.
            distance = distance * (1.0f + 5.0f * Mathf.Exp(-distance));
        }

        transform.localScale = originalScale * distance;
	}
}
