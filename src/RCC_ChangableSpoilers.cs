/*
 * Serializes an array of car entries with color materials, stock rim, stock colors, name and
 * price, shared through a lazily loaded asset.
 */
using UnityEngine;

[System.Serializable]
public class RCC_ChangableSpoilers : ScriptableObject {

    public static RCC_ChangableSpoilers instance;

    public RCC_ChangableSpoilers.Car[] cars;

    public static RCC_ChangableSpoilers Instance {
        get {
            // A missing asset, or one of another type, leaves the cache null, so each access
            // retries the load.
            if (instance == null)
                instance = Resources.Load("RCCAssets/RCC_ChangableSpoilers") as RCC_ChangableSpoilers;

            return instance;
        }
    }

    [System.Serializable]
    public struct Car {

        public Transform car;
        public Material carColor;
        public Material rimColor;
        public GameObject stockRim;

        public Color stockCarColor;
        public Color stockRimColor;
        
        public string name; 
        public int price; 

    }

    [System.Serializable]
    public class Cars{
    

        public RCC_ChangableSpoilers.Car[] cars;

    }

}
