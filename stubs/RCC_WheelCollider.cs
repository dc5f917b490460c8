// A plain stand-in for the car-physics library's wheel collider: it keeps the camber and turns its
// wheel about the local x axis at its car's speed.
using UnityEngine;

public class RCC_WheelCollider : MonoBehaviour
{
    public float camber;
    public float radius = 0.35f;

    void Update()
    {
        RCC_CarControllerV3 car = GetComponentInParent<RCC_CarControllerV3>();
        float degrees = car.speed / 3.6f / radius * Time.deltaTime * Mathf.Rad2Deg;
        transform.localRotation = transform.localRotation * Quaternion.Euler(degrees, 0f, 0f);
    }
}
