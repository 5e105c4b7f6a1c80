/*
 * Projectile at a fixed velocity that bursts on any collision, costing the player 1 hp if it hit
 * the player.
 */
using UnityEngine;

public class Fireball : MonoBehaviour
{
    public Vector2 direction;

    [SerializeField]
    private float speed;
    [SerializeField]
    private GameObject fx;

    private Rigidbody2D rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // Reassigned each physics step, so gravity never bends the path; direction (1, 0) with
        // speed 5 moves 5 units per second.
        rb.velocity = direction * speed;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Player"))
        {
            PlayerStats.Instance.TakeDamage(1);
        }

        Instantiate(fx, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
