/*
 * Destroys the object time seconds after start first becomes true; isCountdown keeps it from being
 * scheduled again.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public bool start;
    private bool isCountdown;
    public float time;

    void Update()
    {
        if (start && !isCountdown)
        {
            isCountdown = true;
            Destroy(gameObject, time);
        }
    }
}
