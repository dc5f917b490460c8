/*
 * Scales the alpha of the rear wheel smoke particles with drift and throttle, and makes the brake
 * discs glow while braking. Awake finds the car controller. Start locates the wheel slip effect
 * objects by hierarchy path, hides the front asphalt and sand effects, and zeroes the disc
 * emission. Each Update recomputes the smoke alpha directly and steps brakeDiscGlow up or down. It
 * then writes that value into the red channel of both disc materials, with the rear discs at half
 * strength.
 */
using UnityEngine;

public class DynamicTyreSmoke : MonoBehaviour
{
    public GameObject frontLeftWheel;
    public GameObject frontRightWheel;
    public GameObject frontLeftSand;
    public GameObject frontRightSand;
    public ParticleSystem rearLeftWheel;
    public ParticleSystem rearRightWheel;

    public Color startColor;
    public Color tmpColor;

    public float maxSmokeStrength = 1f;
    public float minSmokeStrength = .1f;

    public RCC_CarControllerV3 carController;

    public float carTorque;
    public float driftAngle;

    public Material frontBrakeDisc;
    public Material rearBrakeDisc;
    public Color brakeDiscEmission = Color.black;
    public float brakeDiscGlow;

    private void Awake() 
    {
        // Runs before Start, so carController is already set when FindWheels reads engineTorque.
        carController = FindObjectOfType(typeof(RCC_CarControllerV3)) as RCC_CarControllerV3;
    }

    void Start()
    {
        FindWheels();
        BrakeDiscEmissionZero();
    }

    public void BrakeDiscEmissionZero()
    {
        brakeDiscGlow = 0f;
        brakeDiscEmission.r = brakeDiscGlow;
        frontBrakeDisc.SetColor("_EmissionColor", brakeDiscEmission);
        rearBrakeDisc.SetColor("_EmissionColor", brakeDiscEmission / 2f);
    }

    public void FindWheels()
    {
        // Paths match the clone names under each wheel; Find returns null if a name differs, and
        // TurnOff would then throw.
        frontLeftWheel = GameObject.Find("Wheel_FL/RCCWheelSlipAsphalt(Clone)");
        frontRightWheel = GameObject.Find("Wheel_FR/RCCWheelSlipAsphalt(Clone)");

        frontLeftSand = GameObject.Find("Wheel_FL/RCCWheelSlipSand(Clone)");
        frontRightSand = GameObject.Find("Wheel_FR/RCCWheelSlipSand(Clone)");

        rearLeftWheel = GameObject.Find("Wheel_RL/RCCWheelSlipAsphalt(Clone)").GetComponent<ParticleSystem>();
        rearRightWheel = GameObject.Find("Wheel_RR/RCCWheelSlipAsphalt(Clone)").GetComponent<ParticleSystem>();

        // Alpha is reset to minSmokeStrength so the rear smoke starts faint.
        startColor = rearLeftWheel.startColor;

        startColor.a = minSmokeStrength;

        tmpColor = startColor;

        rearLeftWheel.startColor = tmpColor;
        rearRightWheel.startColor = tmpColor;

        TurnOff();

        GetCarTorque();
    }

    public void GetCarTorque()
    {
        carTorque = carController.engineTorque;
    }

    public void TurnOff()
    {
        frontLeftWheel.SetActive(false);
        frontRightWheel.SetActive(false);
        frontLeftSand.SetActive(false);
        frontRightSand.SetActive(false);
    }

    void IncreaseSmoke()
    {

        if(tmpColor.a < maxSmokeStrength)
        {
            // The rate grows with drift angle and torque; e.g. drift 11 with torque 2500 gives
            // (1+11)/6 × 1 = 2 alpha per second.
            tmpColor.a += Time.deltaTime * ((1f + Mathf.Abs(carController.driftAngle)) / 6) * (carTorque / 2500f);
            rearLeftWheel.startColor = tmpColor;
            rearRightWheel.startColor = tmpColor;
        }
 

    }

    void DecreaseSmoke()
    {
        if(tmpColor.a > minSmokeStrength)
        {
            // Fades at 0.5 alpha per second.
            tmpColor.a -= Time.deltaTime / 2f;
            rearLeftWheel.startColor = tmpColor;
            rearRightWheel.startColor = tmpColor;
        }
    }

    void IncreaseGlow()
    {
        if(brakeDiscGlow < 1f)
            brakeDiscGlow = Mathf.Clamp(brakeDiscGlow + (Mathf.Abs(carController.speed) * Time.deltaTime) / 100f, 0f, 1f);
    }

    void DecreaseGlow()
    {
        if(brakeDiscGlow > 0f)
            brakeDiscGlow = Mathf.Clamp(brakeDiscGlow - (Mathf.Abs((carController.speed / 1.5f) + 120f) * Time.deltaTime) / 1000f, 0f, 1f);

    }

    void Update()
    {
        driftAngle = carController.driftAngle;

        // Alpha is set outright each frame, not eased; e.g. drift 0.3 with gas 0 uses the 0.5
        // floor, giving 0.15, which lies inside min and max.
        tmpColor.a = Mathf.Clamp(Mathf.Abs(driftAngle) * Mathf.Clamp(carController.gasInput, .5f, 1f), minSmokeStrength, maxSmokeStrength);
        rearLeftWheel.startColor = tmpColor;
        rearRightWheel.startColor = tmpColor;
        
        // Glow builds only with the brake at least half pressed and currentGear above 0; otherwise
        // it cools.
        if(carController.brakeInput >= .5f && carController.currentGear > 0)
        {
            IncreaseGlow();
        }
        else
        {
            DecreaseGlow();
        }

        // Only the red channel carries the glow; the rear discs get half through the colour
        // division.
        brakeDiscEmission.r = brakeDiscGlow;
        frontBrakeDisc.SetColor("_EmissionColor", brakeDiscEmission);
        rearBrakeDisc.SetColor("_EmissionColor", brakeDiscEmission / 2f);
    }
}
