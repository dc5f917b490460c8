// A plain stand-in for the car-physics library's list of rims, loaded from Resources like
// RCC_ChangableSpoilers.
using UnityEngine;

public class RCC_ChangableWheels : ScriptableObject {

    public static RCC_ChangableWheels instance;

    public ChangableWheels[] wheels;

    public static RCC_ChangableWheels Instance {
        get {
            if (instance == null)
                instance = Resources.Load("RCCAssets/RCC_ChangableWheels") as RCC_ChangableWheels;

            return instance;
        }
    }

    [System.Serializable]
    public class ChangableWheels {

        public GameObject wheel;

    }

}
