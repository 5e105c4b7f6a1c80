/*
 * Static access to the player's body, movement and animator parts; PlayerStats uses it for
 * knockback.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    public Rigidbody2D rb;
    public PlayerMovement movement;
    public Transform orientation;
    public Animator animator;

    private void Awake()
    {
        Instance = this;
    }

}
