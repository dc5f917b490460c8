/*
 * Drives a speed needle and an RPM needle from the first RCC_CarControllerV3 found in the scene,
 * and sets the dashboard emission for night or day from a PlayerPrefs flag. Start records each
 * needle's starting local Euler angles. Each Update then sets each needle's z angle to that start
 * plus a scaled reading, keeping its current x and y.
 */
using UnityEngine;

public class Cluster : MonoBehaviour
{
    RCC_CarControllerV3 carController;
    public GameObject speedNeedle;
    public GameObject rpmNeedle;
    public Vector3 speedNeedleStartRotation;
    public Vector3 rpmNeedleStartRotation;
    public Vector3 speedNeedleTargetRotation;
    public Vector3 rpmNeedleTargetRotation;
    public float speedTarget;
    public float rpmTarget;
    public float speedFactor;
    public float rpmFactor;
    public float speed;
    public float rpm;
    public Material clusterMaterial;
    public Material needleMaterial;
    public Color dashboardLightColor;
    public Color needleColor;
    
    void Start()
    {
        // Takes the first controller found; Update reads it every frame, so one must exist by
        // Start.
        carController = FindObjectOfType(typeof(RCC_CarControllerV3)) as RCC_CarControllerV3;

        speedNeedleStartRotation = speedNeedle.transform.localRotation.eulerAngles;
        rpmNeedleStartRotation = rpmNeedle.transform.localRotation.eulerAngles;

        // Night only when the stored int is 1; a missing key reads as 0 and takes the day path.
        if(PlayerPrefs.GetInt("ISNIGHT") == 1)
        {
            Invoke("TurnOnClusterLight", 1.5f);
        }
        else
        {
           clusterMaterial.SetColor("_EmissionColor", Color.black);
           needleMaterial.SetColor("_EmissionColor", Color.black);         
        }
      
    }

    void TurnOnClusterLight()
    {
        // The needle's emission reuses its own base colour, so it glows in that hue.
        needleColor = needleMaterial.color;
        clusterMaterial.SetColor("_EmissionColor", Color.white);
        needleMaterial.SetColor("_EmissionColor", needleColor);
    }

    void Update()
    {
        speed = carController.speed;
        rpm = carController.engineRPM;

        speedTarget = speed * speedFactor;
        // Maps maxEngineRPM to rpmFactor degrees; e.g. 3500 rpm of a 7000 max with rpmFactor 240
        // gives 120 degrees.
        rpmTarget = (rpm * rpmFactor) / carController.maxEngineRPM;

        speedNeedleTargetRotation = speedNeedle.transform.localRotation.eulerAngles;
        // The angle is rebuilt from the start each frame rather than accumulated; e.g. speed 50
        // with speedFactor 2 gives start plus 100 degrees.
        speedNeedleTargetRotation.z = speedNeedleStartRotation.z + speedTarget;

        rpmNeedleTargetRotation = rpmNeedle.transform.localRotation.eulerAngles;
        rpmNeedleTargetRotation.z = rpmNeedleStartRotation.z + rpmTarget;
    
        speedNeedle.transform.localRotation = Quaternion.Euler(speedNeedleTargetRotation.x, speedNeedleTargetRotation.y, speedNeedleTargetRotation.z);
        rpmNeedle.transform.localRotation = Quaternion.Euler(rpmNeedleTargetRotation.x, rpmNeedleTargetRotation.y, rpmNeedleTargetRotation.z);

    }
}
