using UnityEngine;

public class CarSpawner : MonoBehaviour
{
    void Awake()
    {
        // The car is spawned in Awake so that the scene's other scripts find it in theirs.
        int carIndex = PlayerPrefs.GetInt("CARINDEX");
        Transform car = Instantiate(RCC_ChangableSpoilers.Instance.cars[carIndex].car, transform.position, transform.rotation) as Transform;
        if (PlayerPrefs.HasKey(carIndex + "_POWER"))
        {
            car.GetComponent<RCC_CarControllerV3>().engineTorque = PlayerPrefs.GetInt(carIndex + "_POWER");
        }
        if (PlayerPrefs.HasKey(carIndex + "_WEIGHT"))
        {
            car.GetComponent<Rigidbody>().mass = PlayerPrefs.GetInt(carIndex + "_WEIGHT");
        }
    }
}
