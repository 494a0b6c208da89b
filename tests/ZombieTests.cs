/*
 * Builds a bare zombie prefab by hand inside a running level. It has an enemy-layer box collider,
 * a gravity-free body, a skinned mesh child and health set to 50 through reflection. Two copies
 * stand 3 units along x from the origin, one of them 4 further along z. A stake flying along x
 * therefore meets only the first, while a grenade at x 2 reaches both at different distances. The
 * test then checks health, kill counters, the enemy list, targeting and reset, and finally loads
 * the map.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Zombies in a running level take damage from grenades and stakes, die, count as kills and take targets.
/// </summary>
[Collection("game")]
public class ZombieTests
{
    readonly GameFixture m_game;

    public ZombieTests(GameFixture game)
    {
        m_game = game;
    }

    [Fact]
    public void ZombiesAreHurtKilledCountedAndTargeted()
    {
        LevelTests.PlayLevel(m_game, Resources.Load<LevelDesc>("Levels/Level_01"));
        GameObject template = new GameObject("zombie");
        template.layer = LayerMask.NameToLayer("enemy");
        template.transform.position = new Vector3(0f, -100f, 0f);
        BoxCollider box = template.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(1f, 2f, 1f);
        template.AddComponent<Rigidbody>().useGravity = false;
        SkinnedMeshRenderer skin = new GameObject("body").AddComponent<SkinnedMeshRenderer>();
        skin.transform.parent = template.transform;
        skin.sharedMesh = new Mesh();
        Zombie_Animated prefab = template.AddComponent<Zombie_Animated>();
        typeof(dr.Zombie_Animated).GetField("_Health", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(prefab, 50f);
        Zombie_Animated near = Object.Instantiate(prefab, new Vector3(3f, 0f, 0f), Quaternion.identity);
        Zombie_Animated edge = Object.Instantiate(prefab, new Vector3(3f, 0f, 4f), Quaternion.identity);

        Stake stake = Object.Instantiate(((StakeGun)Resources.Load<Weapon>("Weapons/stakeGun"))._Stake);
        stake.transform.position = new Vector3(0f, 1f, 0f);
        stake.Launch(Vector3.right, 20f, 30f);
        Assert.True(m_game.RunUntil(() => near.health < 50f, 10));
        // 50 less the 30 passed to Launch leaves 20, so the stake hit exactly once and did not
        // kill.
        Assert.Equal(20f, near.health);
        Assert.True(near.Alive);

        GameObject grenadeTemplate = new GameObject("grenade");
        grenadeTemplate.AddComponent<Rigidbody>().useGravity = false;
        Grenade grenadePrefab = grenadeTemplate.AddComponent<Grenade>();
        grenadePrefab._ExplosionDamage = 100f;
        grenadePrefab._ExplosionRadius = 5f;
        Grenade grenade = Object.Instantiate(grenadePrefab, new Vector3(2f, 0f, 0f), Quaternion.identity);
        grenade.PullPin();
        // The grenade object becomes null once it has exploded and been destroyed.
        Assert.True(m_game.RunUntil(() => grenade == null, 10));

        Assert.False(near.Alive);
        Assert.True(edge.Alive);
        // edge is about 4.12 from the grenade, inside the radius of 5. The range fits damage
        // falling linearly with distance: 100 × (1 − 4.12/5) ≈ 17.5, leaving about 32.5.
        Assert.InRange(edge.health, 32f, 33f);
        // The kill counts as a grenade kill and not a weapon kill, even though the stake hit
        // first.
        Assert.Equal(1, App.LStates.GetKilledZombies_Grenade(dr.Enemy.EnemyType.Ordinary));
        Assert.Equal(0, App.LStates.GetKilledZombies_Weapon(dr.Enemy.EnemyType.Ordinary));
        Assert.Equal(1, App.LStates.maxExplodedZombies);
        Assert.Equal(new dr.Enemy[] { edge }, App.enemies.Enemies);
        // Exploding a dead zombie returns false.
        Assert.False(near.Explode(100f, Vector3.up));

        App.enemies.SetEnemiesTarget(near);
        Assert.True(edge.hasTarget);
        // After Reset the zombie is alive with health 100 rather than the prefab's 50.
        near.Reset(2f);
        Assert.True(near.Alive);
        Assert.Equal(100f, near.health);
        App.LoadMainMenu(DR_Menu.MenuScreen.Map);
        Assert.True(m_game.RunUntil(() => App.onMenu));
    }
}
