/*
 * Destroys its own GameObject destroyAfter seconds after Start, through a delayed Invoke.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public float destroyAfter;

    void Start()
    {
        Invoke("DestroyGameobject", destroyAfter);
    }

    void DestroyGameobject()
    {
        Destroy(gameObject);
    }
}
