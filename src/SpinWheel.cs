using UnityEngine;

public class SpinWheel : MonoBehaviour
{
    // Any of these may be left unset; SpinEffect skips the missing parts.
    public Renderer rim;
    public Renderer spokes;
    public Renderer spokesSpin;
    public Renderer tyre;
    public Renderer brakeDisk;
    public Renderer rimCenter;

    // The wheel's spin in radians a second, measured from how far it turned since the last frame.
    public float speed;
    Quaternion lastRotation;

    void Awake()
    {
        lastRotation = transform.localRotation;
    }

    void Update()
    {
        if (Time.deltaTime > 0f)
        {
            speed = Quaternion.Angle(lastRotation, transform.localRotation) * Mathf.Deg2Rad / Time.deltaTime;
        }
        lastRotation = transform.localRotation;
    }
}
