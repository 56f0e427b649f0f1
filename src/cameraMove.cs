/*
 * Mouse movement adds up yaw and pitch angles each frame, while the Vertical and Horizontal axes
 * move the object along its own forward and right directions, scaled by frame time.
 */
using System;
using UnityEngine;

[Serializable]
public partial class cameraMove : MonoBehaviour
{
    public cameraMove()
    {
        rSpeed = 3f;
        mSpeed = 20f;
    }

    public void Update()
    {
        X += Input.GetAxis("Mouse X") * rSpeed;
        Y += Input.GetAxis("Mouse Y") * rSpeed;
        transform.localRotation = Quaternion.AngleAxis(X, Vector3.up);
        // Pitch is multiplied after yaw, so it tilts about the already-turned axis.
        transform.localRotation = transform.localRotation * Quaternion.AngleAxis(Y, Vector3.left);

        transform.position = transform.position + transform.forward * mSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
        transform.position = transform.position + transform.right * mSpeed * Input.GetAxis("Horizontal") * Time.deltaTime;
    }
}
