// A plain stand-in for the car-physics library's car controller: no physics here, only the values
// the game reads and writes, set by whoever drives the car (typed commands, tests).
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    // km/h
    public float speed;
    public float engineRPM;
    public float maxEngineRPM = 7000f;
    public float engineTorque;
    public float driftAngle;
    public bool driftingNow;
    public float gasInput, brakeInput, clutchInput;
    // 0 is first gear.
    public int currentGear;
    // -1 is reverse.
    public int direction = 1;
    public bool canControl = true;
}
