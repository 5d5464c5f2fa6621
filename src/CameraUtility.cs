/*
 * Places a camera over a world point plus an offset in x and y and leaves the camera's own z
 * untouched.
 */
using UnityEngine;

public static class CameraUtility
{
    //相机对准pos加偏移，保持相机的z
    public static void AdjustCameraPosition(Vector3 pos, Camera cam, Vector3 offset)
    {
        cam.transform.position = new Vector3(pos.x + offset.x, pos.y + offset.y, cam.transform.position.z);
    }
}
