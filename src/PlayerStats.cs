/*
 * Player health: TakeDamage lowers hp and pauses movement for a knockback push, while Update
 * clamps hp to 0..maxHp, passes it to the health bar and destroys the player once dead.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    public static PlayerStats Instance;

    public int maxHp;
    [Header("Effects")]
    [SerializeField]
    private GameObject hitStop;
    [SerializeField]
    private GameObject hitFx;
    [SerializeField]
    private GameObject damagePP;
    [SerializeField]
    private HealthBarGUI healthBar;
    public int hp;

    [HideInInspector]
    public bool isDead;
    [HideInInspector]
    public bool isDamaged;

    private string currentState;

    private void Awake()
    {
        Instance = this;
        hp = maxHp;
        // Written in Awake so HealthBarGUI's Start can size its sliders.
        healthBar.maxHp = maxHp;
    }

    private void Update()
    {
        if (hp <= 0)
        {
            isDead = true;
            hp = 0;
        }

        if (hp > maxHp)
        {
            hp = maxHp;
        }

        healthBar.hp = hp;

        if (isDead)
        {
            Destroy(gameObject);
        }
    }

    public void TakeDamage(int damage, Vector2 knockback = new Vector2(), float time = 0)
    {
        // hp may go negative here; Update clamps it and sets isDead.
        hp -= damage;
        isDamaged = true;

        PlayerController.Instance.movement.enabled = false;
        PlayerController.Instance.rb.AddForce(knockback, ForceMode2D.Impulse);

        // With the defaults, as Fireball calls it, there is no push and movement returns on the
        // next frame.
        Invoke(nameof(ReturnMovement), time);
    }

    private void ReturnMovement()
    {
        PlayerController.Instance.movement.enabled = true;
    }

    public void ChangeAnimationState(Animator animator, string newState)
    {
        // One currentState serves every animator passed in; repeating it does not restart the
        // animation.
        if (currentState == newState) return;

        animator.Play(newState);

        currentState = newState;
    }
}
