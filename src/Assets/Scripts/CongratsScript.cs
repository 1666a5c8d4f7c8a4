/*
 * Destroys its own GameObject five seconds after the component starts.
 */
using UnityEngine;

public class CongratsScript : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 5f);
    }
}
