using UnityEngine;

/// <summary>
/// Spawns the garage car and keeps its saved paint, rims and suspension. Per-car keys are prefixed
/// "&lt;carIndex&gt;_", as Menu writes them.
/// </summary>
public class CarSpawnerMenu : MonoBehaviour
{
    public RCC_ChangableSpoilers.Car[] cars;
    public int carIndex;
    // -1 is the car's stock rim.
    public int wheelIndex = -1;

    public GameObject spawnedCar;
    public GameObject FL_Wheel, FR_Wheel, RL_Wheel, RR_Wheel;

    GameObject[] Wheels { get { return new GameObject[] { FL_Wheel, FR_Wheel, RL_Wheel, RR_Wheel }; } }

    public float weight, power, stockPower;

    public Color spawnedCarColor, spawnedRimColor;
    public float pearl, metalic, smoothness;
    public float rimPearl, rimMetalic, rimSmootness;

    public float suspensionHeight, frontCamber, rearCamber, frontOffset;

    void Awake()
    {
        // Menu.Start reads the spawned car, so it is spawned here.
        cars = RCC_ChangableSpoilers.Instance.cars;
        carIndex = PlayerPrefs.GetInt("CARINDEX");
        SpawnCar(carIndex);
    }

    public void SpawnCar(int i)
    {
        if (spawnedCar != null)
        {
            Destroy(spawnedCar);
        }
        carIndex = i;
        spawnedCar = (Instantiate(cars[i].car, transform.position, transform.rotation) as Transform).gameObject;
        FL_Wheel = spawnedCar.transform.Find("Wheel_FL").gameObject;
        FR_Wheel = spawnedCar.transform.Find("Wheel_FR").gameObject;
        RL_Wheel = spawnedCar.transform.Find("Wheel_RL").gameObject;
        RR_Wheel = spawnedCar.transform.Find("Wheel_RR").gameObject;
        weight = spawnedCar.GetComponent<Rigidbody>().mass;
        power = spawnedCar.GetComponent<RCC_CarControllerV3>().engineTorque;
        stockPower = power;

        spawnedCarColor = SavedColor(i + "_CARCOLOR_", cars[i].stockCarColor);
        pearl = PlayerPrefs.GetFloat(i + "_CARCOLOR_PEARL");
        metalic = PlayerPrefs.GetFloat(i + "_CARCOLOR_METALIC");
        smoothness = PlayerPrefs.GetFloat(i + "_CARCOLOR_SMOOTHNESS");
        Paint(cars[i].carColor, spawnedCarColor, metalic, smoothness, pearl);

        wheelIndex = PlayerPrefs.HasKey(i + "_RIMINDEX") ? PlayerPrefs.GetInt(i + "_RIMINDEX") : -1;
        SetWheels();
        PaintRimsWhenChange();

        InitializeValues();
        SetSuspensionWithSlider(suspensionHeight);
        SetFrontCamber(frontCamber);
        SetRearCamber(rearCamber);
        SetOffset(frontOffset);
    }

    /// <summary>
    /// Replaces each wheel's "Rim" child with the stock rim at wheelIndex -1, else with that rim of
    /// RCC_ChangableWheels.
    /// </summary>
    public void SetWheels()
    {
        GameObject model = wheelIndex == -1 ? cars[carIndex].stockRim : RCC_ChangableWheels.Instance.wheels[wheelIndex].wheel;
        foreach (GameObject wheel in Wheels)
        {
            Transform old = wheel.transform.Find("Rim");
            if (old != null)
            {
                Destroy(old.gameObject);
            }
            GameObject rim = Instantiate(model) as GameObject;
            rim.name = "Rim";
            rim.transform.parent = wheel.transform;
            rim.transform.localPosition = Vector3.zero;
        }
    }

    public void PaintRimsWhenChange()
    {
        string key = carIndex + "_" + wheelIndex + "_RIMCOLOR_";
        spawnedRimColor = SavedColor(key, cars[carIndex].stockRimColor);
        rimPearl = PlayerPrefs.GetFloat(key + "PEARL");
        rimMetalic = PlayerPrefs.GetFloat(key + "METALIC");
        rimSmootness = PlayerPrefs.GetFloat(key + "SMOOTHNESS");
        Paint(cars[carIndex].rimColor, spawnedRimColor, rimMetalic, rimSmootness, rimPearl);
    }

    // The colour saved under key + "R", "G" and "B", else the stock one.
    Color SavedColor(string key, Color stock)
    {
        if (PlayerPrefs.HasKey(key + "R"))
        {
            stock.r = PlayerPrefs.GetFloat(key + "R");
            stock.g = PlayerPrefs.GetFloat(key + "G");
            stock.b = PlayerPrefs.GetFloat(key + "B");
        }
        return stock;
    }

    // Paints as Menu.PaintPrimaryColor and Menu.PaintRimColor do: pearl is a grey secondary colour.
    void Paint(Material material, Color color, float metalic, float smoothness, float pearl)
    {
        material.SetColor("_BaseColorInside", color);
        material.SetColor("_BaseColorOutside", new Color(pearl, pearl, pearl));
        material.SetFloat("_BaseMetallness", metalic);
        material.SetFloat("_SmoothnessMultiplier", smoothness);
    }

    /// <summary>
    /// Saved values where there are any, else the spawned car's own. Menu.SetSuspension saves the
    /// offset scaled by (1 + camber/9), so the slider's value is that scale taken off again.
    /// </summary>
    public void InitializeValues()
    {
        suspensionHeight = PlayerPrefs.HasKey(carIndex + "_SUSPENSIONHEIGHT") ? PlayerPrefs.GetFloat(carIndex + "_SUSPENSIONHEIGHT") : -FL_Wheel.transform.localPosition.y;
        frontCamber = PlayerPrefs.HasKey(carIndex + "_FRONTCAMBER") ? PlayerPrefs.GetFloat(carIndex + "_FRONTCAMBER") : FL_Wheel.GetComponent<RCC_WheelCollider>().camber;
        rearCamber = PlayerPrefs.HasKey(carIndex + "_REARCAMBER") ? PlayerPrefs.GetFloat(carIndex + "_REARCAMBER") : RL_Wheel.GetComponent<RCC_WheelCollider>().camber;
        frontOffset = PlayerPrefs.HasKey(carIndex + "_FRONTOFFSET") ? PlayerPrefs.GetFloat(carIndex + "_FRONTOFFSET") / (1 + frontCamber / 9)
            : Mathf.Abs(FL_Wheel.transform.localPosition.x) - Mathf.Abs(cars[carIndex].car.Find("Wheel_FL").localPosition.x);
    }

    /// <summary>
    /// The body rides h above the wheels.
    /// </summary>
    public void SetSuspensionWithSlider(float h)
    {
        suspensionHeight = h;
        foreach (GameObject wheel in Wheels)
        {
            Vector3 position = wheel.transform.localPosition;
            position.y = -h;
            wheel.transform.localPosition = position;
        }
    }

    public void SetFrontCamber(float c)
    {
        frontCamber = c;
        FL_Wheel.GetComponent<RCC_WheelCollider>().camber = c;
        FR_Wheel.GetComponent<RCC_WheelCollider>().camber = c;
    }

    public void SetRearCamber(float c)
    {
        rearCamber = c;
        RL_Wheel.GetComponent<RCC_WheelCollider>().camber = c;
        RR_Wheel.GetComponent<RCC_WheelCollider>().camber = c;
    }

    /// <summary>
    /// Moves each wheel o outward from where the car was built, times (1 + camber/9) of its axle, as
    /// Menu.SetSuspension saves it.
    /// </summary>
    public void SetOffset(float o)
    {
        frontOffset = o;
        foreach (GameObject wheel in Wheels)
        {
            float stock = cars[carIndex].car.Find(wheel.name).localPosition.x;
            Vector3 position = wheel.transform.localPosition;
            position.x = stock + Mathf.Sign(stock) * o * (1 + wheel.GetComponent<RCC_WheelCollider>().camber / 9);
            wheel.transform.localPosition = position;
        }
    }

    public void ShowRollcage(bool show)
    {
        spawnedCar.transform.Find("Rollcage").gameObject.SetActive(show);
    }
}
