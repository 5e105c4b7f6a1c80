/*
 * Spawns fireballs at point, first after start seconds and then every rate seconds, since Launch
 * schedules itself again.
 */
using UnityEngine;

public class FireLauncher : MonoBehaviour
{
    [SerializeField]
    private float start, rate;
    [SerializeField]
    private Vector2 direction;
    [SerializeField]
    private Transform point;
    [SerializeField]
    private GameObject fireball;

    private void Start()
    {
        Invoke(nameof(Launch), start);
    }

    private void Launch()
    {
        GameObject _fireball =Instantiate(fireball, point.position, Quaternion.identity);
        // FixedUpdate reads direction every step, so setting it right after Instantiate is enough.
        _fireball.GetComponent<Fireball>().direction = direction;

        Invoke(nameof(Launch), rate);
    }
}
