/*
 * Each frame moves the object a deltaTime-times-speed share of the way toward the selected camera
 * point.
 */
using UnityEngine;

public class CarCameras : MonoBehaviour
{
    // 0 shows the whole car, 1 the rims.
    public int cameraIndex;
    public Transform[] cameraPositions;
    public float speed = 3f;

    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, cameraPositions[cameraIndex].position, Time.deltaTime * speed);
    }
}
