/*
 * Damageable hit points: damage below hp subtracts, anything else sets hp to 0 and isDead, so hp 3
 * hit for 3 dies.
 */
using UnityEngine;

public class Health : MonoBehaviour, IDamageable
{
    public int maxHp;
    public int hp;
    public bool isDead;

    private void Start()
    {
        hp = maxHp;
    }

    public void TakeDamage(int damage)
    {
        if (hp > damage)
        {
            hp -= damage;
        }

        else
        {
            hp = 0;
            isDead = true;
        }
    }
}
