/*
 * Aim-and-throw control: holding either launch key eases the held hat sprite toward target, and
 * releasing throws a hat along anchor's right vector. canLaunch blocks another throw until
 * ConicalHat reports the hat caught and shows the sprite again. InGameSetting disables this
 * component while paused.
 */
using UnityEngine;

public class HatLauncher : MonoBehaviour
{
    public static HatLauncher instance;

    [Header("Controller")]
    [SerializeField]
    private KeyCode launchKey = KeyCode.Mouse0;
    [SerializeField]
    private KeyCode altLaunchKey = KeyCode.J;

    [Header("References")]
    [SerializeField]
    private GameObject hat;
    public Transform sprite;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Transform point; // LAUNCH POINT
    [SerializeField]
    private Transform orientation; 
    [SerializeField]
    private Transform anchor; // WHERE THE HAT WILL BE DIRECTED AS LAUNCH-DIRECTION // AIM RELATED
    [Space]
    [SerializeField]
    private Sound[] sfx;
    [Header("Stats")]
    [SerializeField]
    private float upwardForce;
    [Header("Stats")]
    [SerializeField]
    private float forwardForce;
    public bool canLaunch = true;

    private void Awake()
    {
        // Assigned unconditionally, so the last launcher to wake is the one others reach.
        instance = this;
    }

    private void Update()
    {
        bool isKeyUp = Input.GetKeyUp(launchKey) || Input.GetKeyUp(altLaunchKey);

        if (Input.GetKey(launchKey) || Input.GetKey(altLaunchKey))
        {
            // Each frame covers 10 × deltaTime of the remaining gap, about a sixth at 60 fps.
            sprite.position = Vector3.Lerp(sprite.position, target.position, Time.deltaTime * 10);
            sprite.rotation = Quaternion.Slerp(sprite.rotation, target.rotation, Time.deltaTime * 10);
        }

        else
        {
            // Without the key held the sprite snaps back instead of easing.
            sprite.position = transform.parent.position + new Vector3(0, 0.375f, 0);
            sprite.rotation = Quaternion.identity;
        }

        if (isKeyUp && canLaunch)
        {
            Launch();
        }
    }

    private void Launch()
    {
        canLaunch = false;
        sprite.gameObject.SetActive(false);

        GameObject _hat = Instantiate(hat, point.position, anchor.rotation);
        // Stays off until ConicalHat re-enables it 0.5 s later.
        Physics2D.IgnoreCollision(PlayerMovement.instance.GetComponent<Collider2D>(), _hat.GetComponent<Collider2D>(), true);
        Rigidbody2D rb = _hat.GetComponent<Rigidbody2D>();

        AudioManager.instance.PlaySFX(sfx[Random.Range(0, sfx.Length)]);
        // The upward boost ignores aim: forwardForce 10 and upwardForce 3 aimed flat right give an
        // impulse of (10, 3).
        rb.AddForce(anchor.right * forwardForce + Vector3.up * upwardForce, ForceMode2D.Impulse);
    }
}
