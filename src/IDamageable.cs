/// <summary>
/// Anything that can take damage, such as a Health.
/// </summary>
public interface IDamageable
{
    void TakeDamage(int damage);
}
