/*
 * Thrown hat: it does not collide with the player for half a second, hurts what it hits while
 * moving fast, and when it touches the player it re-arms HatLauncher and disappears.
 */
using UnityEngine;

public class ConicalHat : MonoBehaviour
{
    [SerializeField]
    private TrailRenderer trail;
    [SerializeField]
    private GameObject popup;

    private Rigidbody2D rb;
    public bool damaging;

    private void Start()
    {
        // HatLauncher turns hat-player collision off at spawn; this turns it back on after 0.5 s
        // so the hat is not caught at once.
        Invoke(nameof(Enable), 0.5f);
        rb = GetComponent<Rigidbody2D>();
    }


    private void Update()
    {
        // Above 10 units per second the hat deals damage, and the trail shows that state.
        damaging = (rb.velocity.magnitude > 10f) ? true : false;
        trail.emitting = (damaging) ? true : false;
    }

    private void Enable()
    {
        Physics2D.IgnoreCollision(PlayerMovement.instance.GetComponent<Collider2D>(), GetComponent<Collider2D>(), false);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Player"))
        {
            // Catching the hat is the only place where canLaunch is set true again.
            HatLauncher.instance.canLaunch = true;
            HatLauncher.instance.sprite.gameObject.SetActive(true);

            Instantiate(popup, FindObjectOfType<PlayerMovement>().transform.position, Quaternion.identity);

            Destroy(gameObject);
        }

        else if (damaging)
        {
            // Colliders without an IDamageable component are skipped by the null-conditional call.
            other.collider.GetComponent<IDamageable>()?.TakeDamage(1);
        }
    }
}
