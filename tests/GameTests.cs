using UnityEngine;
using Xunit;

// The engine is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void DamageLowersHealthAndDamageThatReachesHpKills()
    {
        Health health = new GameObject("Target").AddComponent<Health>();
        health.maxHp = 3;
        Engine.Frame();
        health.TakeDamage(1);
        Assert.Equal(2, health.hp);
        Assert.False(health.isDead);
        health.TakeDamage(2);
        Assert.Equal(0, health.hp);
        Assert.True(health.isDead);
    }
}
