// A plain stand-in for the car-physics library's camera: it picks a view and names it.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public int cameraMode;

    public void SetCameraType(int type)
    {
        cameraMode = type;
    }

    public string GetCameraView()
    {
        return cameraMode == 1 ? "FPS" : "TPS";
    }
}
