/*
 * Tests combat parts inside a level started from the menu. TestZombie is built from plain game
 * objects and records damage, attachments, attacks and update time instead of running enemy logic.
 * Hand-made grenade, launcher grenade, stake and laser sight setups are run against it. Level
 * tests start through LevelTests.PlayLevel and leave with LeaveLevel, so level states and the
 * scene are fresh for the next test. The remaining tests cover the enemy manager, weapon loading,
 * per-mesh bone caching, skinned raycasts and animation event forwarding, and need no level.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The combat parts in a running level: grenades, stakes, the laser sight, enemies, weapons and skinned meshes.
/// </summary>
[Collection("game")]
public class CombatTests
{
    readonly GameFixture m_game;

    public CombatTests(GameFixture game)
    {
        m_game = game;
    }

    /// <summary>A zombie that takes every hit as a kill and keeps what it was given.</summary>
    public class TestZombie : Zombie_Animated
    {
        public float damage, updated;
        public GameObject attached;
        public dr.IAttackTarget attacked;

        /// <summary>
        /// Reset only marks the zombie alive and clears its recorded damage.
        /// </summary>
        public override void Reset(float healthMultiplier) { m_alive = true; damage = 0f; }
        /// <summary>
        /// Returning true reports the hit as a kill, which is what the kill counters count.
        /// </summary>
        public override bool Explode(float amount, Vector3 fromDirection) { damage += amount; return true; }
        public override bool Hurt(float amount, Vector3 fromDirection, float impulse, bool fragmentOnDeath) { damage += amount; return true; }
        public override void AttachGameObject(GameObject go) { attached = go; }
        public override void Attack(dr.IAttackTarget target) { attacked = target; }
        /// <summary>
        /// Adds up the time passed to ManualUpdate instead of animating.
        /// </summary>
        public override void ManualUpdate(float dt) { updated += dt; }
    }

    static TestZombie MakeZombie(Vector3 position)
    {
        GameObject go = new GameObject("zombie");
        // The "enemy" layer lets physics queries for enemies find this collider.
        go.layer = LayerMask.NameToLayer("enemy");
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The box spans from the zombie's feet to 2 units up.
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(1f, 2f, 1f);
        // No gravity, so the zombie stays where it is placed unless pushed.
        go.AddComponent<Rigidbody>().useGravity = false;
        TestZombie zombie = go.AddComponent<TestZombie>();
        zombie.Reset(1f);
        return zombie;
    }

    /// <summary>A fresh level from the menu, so the level states and the scene start empty.</summary>
    void StartLevel()
    {
        LevelTests.PlayLevel(m_game, Resources.Load<LevelDesc>("Levels/Level_01"));
    }

    void LeaveLevel()
    {
        App.LoadMainMenu(DR_Menu.MenuScreen.Map);
        // The level counts as left only once the menu is up.
        Assert.True(m_game.RunUntil(() => App.onMenu));
    }

    [Fact]
    public void AHandGrenadeExplodesAfterItsDelay()
    {
        StartLevel();
        // Measured from where the grenade is placed, near is 2 units away and far is 5.2, just
        // past the 5-unit radius.
        TestZombie near = MakeZombie(new Vector3(2f, 0.5f, 0f));
        TestZombie far = MakeZombie(new Vector3(0f, 0.5f, 5.2f));
        GameObject template = new GameObject("grenade");
        template.AddComponent<Rigidbody>().useGravity = false;
        Grenade prefab = template.AddComponent<Grenade>();
        prefab._ThrowImpulse = new Vector3(0f, 0f, 4f);
        prefab._ExplosionDelay = 0.5f;
        prefab._ExplosionPower = 10f;
        prefab._ExplosionDamage = 100f;
        prefab._ExplosionRadius = 5f;
        prefab._ExplosionDecal = new GameObject("decal");
        prefab._ExplosionLight = new GameObject("light").AddComponent<Light>();
        prefab._ExplosionLightDuration = 0.2f;
        prefab._ExplosionSound = new AudioClip();
        prefab._AudioSource = new GameObject("sound").AddComponent<AudioSource>();
        // Sound is turned on so the explosion creates its audio source.
        dr.Sound.soundEnabled = true;

        Grenade grenade = Object.Instantiate(prefab);
        Rigidbody body = grenade.GetComponent<Rigidbody>();
        App.LStates.Player_Direction = Vector3.right;
        grenade.PullPin();
        grenade.Throw();
        // The throw impulse is set on z but lands on x, along Player_Direction.
        Assert.Equal(4f, body.velocity.x, 3);
        body.velocity = Vector3.zero;
        // The grenade is stopped and placed at a known point so the distances above hold.
        body.transform.position = new Vector3(0f, 0.5f, 0f);
        // Doubles explosion damage from 100 to 200 until it is set back to 1 below.
        Grenade.SetDamageMultiplier(2f);
        float handled = 0f;
        Light[] lights = null;
        AudioSource[] sounds = null;
        grenade.SetExplosionHandler(d =>
        {
            handled = d;
            // The handler records the spawned explosion light (found at height 2) and the source
            // playing the explosion clip.
            lights = Object.FindObjectsOfType(typeof(Light)).Cast<Light>().Where(l => l.transform.position.y == 2f).ToArray();
            sounds = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.clip == prefab._ExplosionSound).ToArray();
        });
        // Thirteen frames fall short of the 0.5-second delay, so the grenade must still exist.
        m_game.RunFrames(13);
        Assert.False(grenade == null);
        Assert.True(m_game.RunUntil(() => grenade == null, 10));
        Grenade.SetDamageMultiplier(1f);

        // Damage falls off with distance: 200 × (1 − 2/5) = 120 at 2 units inside a 5-unit radius.
        Assert.Equal(200f * (1f - 2f / 5f), near.damage, 3);
        Assert.Equal(0f, far.damage);
        // The blast pushes the near zombie away along +x and queues it for updates.
        Assert.True(near.GetComponent<Rigidbody>().velocity.x > 0f);
        Assert.True(near.inUpdateQueue);
        // The hit counts as a grenade kill of an ordinary enemy and as one zombie in a single
        // explosion.
        Assert.Equal(1, App.LStates.GetKilledZombies_Grenade(dr.Enemy.EnemyType.Ordinary));
        Assert.Equal(1, App.LStates.maxExplodedZombies);
        // The handler is given 0.2, the light duration.
        Assert.Equal(0.2f, handled);
        Assert.Single(lights);
        Assert.Single(sounds);
        // The decal lies at height 0.1; restarting the level removes it.
        GameObject decal = Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Single(t => t.name.StartsWith("decal") && t.position.y == 0.1f).gameObject;
        App.RestartCurrentGameLevel();
        m_game.RunFrames(1);
        Assert.True(decal == null);

        Grenade dropped = Object.Instantiate(prefab);
        dropped.PullPin();
        dropped.Drop();
        // A dropped grenade is expected to move at 0.4 on z.
        Assert.Equal(0.4f, dropped.GetComponent<Rigidbody>().velocity.z, 3);
        EngineLoop.ClearLog();
        LeaveLevel();
        // Leaving the level destroys the live grenade, and the cleared log shows no exception
        // during it.
        Assert.True(dropped == null);
        Assert.DoesNotContain(EngineLoop.log, l => l.type == LogType.Exception);
    }

    [Fact]
    public void ALauncherGrenadeBouncesOffWallsAndExplodesOnAnEnemy()
    {
        StartLevel();
        TestZombie zombie = MakeZombie(new Vector3(3f, -1f, 0f));
        // Kinematic, so the launcher grenade's hit does not move the target.
        zombie.GetComponent<Rigidbody>().isKinematic = true;
        // A unit box at x 1 stands between the launch point and the zombie.
        new GameObject("wall", typeof(BoxCollider)).transform.position = new Vector3(1f, 0f, 0f);
        GameObject template = new GameObject("launcherGrenade");
        template.AddComponent<Rigidbody>().useGravity = false;
        template.AddComponent<SphereCollider>().radius = 0.1f;
        LauncherGrenade prefab = template.AddComponent<LauncherGrenade>();
        // A 10-second delay means only hitting the enemy ends the grenade within the run.
        prefab._ExplosionDelay = 10f;
        prefab._ExplosionDamage = 100f;
        prefab._ExplosionRadius = 5f;

        LauncherGrenade grenade = Object.Instantiate(prefab);
        grenade.Throw(Vector3.right, 10f);
        Assert.True(m_game.RunUntil(() => grenade == null || grenade.transform.position.x > 1.5f, 10));
        // The grenade must reach beyond x 1.5 before it is destroyed.
        Assert.False(grenade == null);
        Assert.True(m_game.RunUntil(() => grenade == null, 10));

        Assert.True(zombie.damage > 0f);
        Assert.Equal(1, App.LStates.GetKilledZombies_Weapon(dr.Enemy.EnemyType.Ordinary));
        // A launcher grenade kill counts as a weapon kill, not a grenade kill.
        Assert.Equal(0, App.LStates.GetKilledZombies_Grenade(dr.Enemy.EnemyType.Ordinary));
        LeaveLevel();
    }

    [Fact]
    public void AStakeSticksIntoTheBoneItHitsAndAMissedOneGoesAfterSevenSeconds()
    {
        StartLevel();
        TestZombie zombie = MakeZombie(new Vector3(3f, 0f, 0f));
        Transform chest = new GameObject("chest").transform;
        Transform head = new GameObject("head").transform;
        chest.parent = head.parent = zombie.transform;
        chest.position = new Vector3(3f, 1f, 0f);
        head.position = new Vector3(3f, 1.7f, 0f);
        FieldInfo chestField = typeof(dr.Zombie_Animated).GetField("_Chest", BindingFlags.NonPublic | BindingFlags.Instance);
        // _Chest is private on Zombie_Animated, so it is set through reflection.
        chestField.SetValue(zombie, chest);
        SkinnedMeshRenderer skin = new GameObject("body").AddComponent<SkinnedMeshRenderer>();
        skin.transform.parent = zombie.transform;
        skin.bones = new[] { chest, head };
        // One triangle in the plane x 2.6; two of its vertices are weighted to the head and one to
        // the chest, with bind poses taken from the bones' current places.
        skin.sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(2.6f, 0.5f, -0.5f), new Vector3(2.6f, 0.5f, 1f), new Vector3(2.6f, 2f, -0.5f) },
            triangles = new[] { 0, 1, 2 },
            boneWeights = new[]
            {
                new BoneWeight { boneIndex0 = 1, weight0 = 1f },
                new BoneWeight { boneIndex0 = 1, weight0 = 1f },
                new BoneWeight { boneIndex0 = 0, weight0 = 1f },
            },
            bindposes = new[] { chest.worldToLocalMatrix, head.worldToLocalMatrix },
        };
        StakeGun gun = (StakeGun)Resources.Load<Weapon>("Weapons/stakeGun");

        Stake stake = Object.Instantiate(gun._Stake);
        stake.transform.position = new Vector3(0f, 1f, 0f);
        // Fired right from (0, 1, 0), the stake meets the triangle at x 2.6; the assert below
        // expects it under the head.
        stake.Launch(Vector3.right, 20f, 30f);
        TestZombie meshless = MakeZombie(new Vector3(-3f, 0f, 0f));
        Transform meshlessChest = new GameObject("chest").transform;
        meshlessChest.parent = meshless.transform;
        chestField.SetValue(meshless, meshlessChest);
        SkinnedMeshRenderer noTriangles = new GameObject("body").AddComponent<SkinnedMeshRenderer>();
        noTriangles.transform.parent = meshless.transform;
        // An empty mesh has no triangles to hit, so the left-bound stake falls back to the chest
        // set on this zombie.
        noTriangles.sharedMesh = new Mesh();
        Stake toChest = Object.Instantiate(gun._Stake);
        toChest.transform.position = new Vector3(0f, 1f, 0f);
        toChest.Launch(Vector3.left, 20f, 30f);
        Stake missed = Object.Instantiate(gun._Stake);
        // Fired straight up, this stake hits nothing.
        missed.Launch(Vector3.up, 20f, 30f);
        float launched = dri.App.gameTime;
        Assert.True(m_game.RunUntil(() => zombie.attached != null, 10));
        Assert.Same(meshlessChest, toChest.transform.parent);

        Assert.Same(stake.gameObject, zombie.attached);
        // The damage is 30, the last Launch argument, and both stakes that hit count as weapon
        // kills.
        Assert.Equal(30f, zombie.damage);
        Assert.Equal(2, App.LStates.GetKilledZombies_Weapon(dr.Enemy.EnemyType.Ordinary));
        Assert.Same(head, stake.transform.parent);
        Vector3 stuck = stake.transform.position;
        zombie.transform.position += Vector3.forward;
        // The stuck stake moves with the zombie it is parented under.
        Assert.Equal(stuck.z + 1f, stake.transform.position.z, 3);
        Assert.True(m_game.RunUntil(() => missed == null, 300));
        // The missed stake is destroyed between 7 and 7.1 seconds of game time after launch.
        Assert.InRange(dri.App.gameTime - launched, 7f, 7.1f);
        Assert.False(stake == null);
        LeaveLevel();
    }

    [Fact]
    public void TheLaserSightGlowWobblesAroundTheChestAndSnapsToAHitEnemy()
    {
        StartLevel();
        GameObject template = new GameObject("laser");
        LaserSight prefab = template.AddComponent<LaserSight>();
        prefab._LaserPoint = template.transform;
        prefab._TargetAmplitude = 0.2f;
        prefab._TargetFreq = 0.3f;
        prefab._TargetGlow = new GameObject("glow");
        prefab._ShowroomLaser = new GameObject("showroom");
        prefab._GameLaser = new GameObject("game");
        prefab._ShowroomLaser.transform.parent = prefab._GameLaser.transform.parent = template.transform;
        template.transform.position = new Vector3(0f, 1f, 0f);
        TestZombie zombie = MakeZombie(new Vector3(0f, 0f, 5f));
        // Without a collider the sight's ray hits nothing, so the glow wobbles around the chest.
        Object.Destroy(zombie.GetComponent<BoxCollider>());
        m_game.RunFrames(1);

        LaserSight laser = Object.Instantiate(prefab);
        laser.SetHand(false);
        laser.UpdateSight(zombie);
        // The glow spawned by the sight is the one that is not the prefab's own.
        GameObject glow = Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Single(t => t.name.StartsWith("glow") && t.gameObject != prefab._TargetGlow).gameObject;
        // The phase is game time × 0.3 × 2π, from the 0.3 frequency.
        float phase = dri.App.gameTime * 0.3f * Mathf.PI * 2f;
        // Wobble gives x = sin(p) × 0.2 + shift and y = sin(1.1p) × 0.2 − 0.1 about the chest,
        // from the 0.2 amplitude.
        Vector3 Wobble(float p, float shift) => zombie.chestPosition + new Vector3(Mathf.Sin(p) * 0.2f + shift, Mathf.Sin(p * 1.1f) * 0.2f - 0.1f, 0f);
        // The left hand uses the phase as is and shifts x by +0.07.
        Assert.Equal(0f, (glow.transform.position - Wobble(phase, 0.07f)).magnitude, 3);
        laser.SetHand(true);
        laser.UpdateSight(zombie);
        // The right hand uses (phase + 3) × 1.1 and shifts x by −0.07.
        Assert.Equal(0f, (glow.transform.position - Wobble((phase + 3f) * 1.1f, -0.07f)).magnitude, 3);

        TestZombie hit = MakeZombie(new Vector3(0f, 0f, 3f));
        // With the box centred on the zombie at z 3, its near face is at z 2.5, where the glow
        // snaps.
        hit.GetComponent<BoxCollider>().center = Vector3.zero;
        laser.UpdateSight(hit);
        Assert.Equal(2.5f, glow.transform.position.z, 3);
        laser.UpdateSight(null);
        // A null target hides the glow.
        Assert.False(glow.activeSelf);

        GameObject showroom = laser.transform.Cast<Transform>().Single(t => t.name == "showroom").gameObject;
        Assert.False(showroom.activeSelf);
        // Showroom mode activates the showroom child and deactivates the game child.
        laser.EnableShowroomMode(true);
        Assert.True(showroom.activeSelf);
        Assert.False(laser.transform.Cast<Transform>().Single(t => t.name == "game").gameObject.activeSelf);
        LeaveLevel();
    }

    [Fact]
    public void TheEnemyManagerAddsOnceRemovesAndTargets()
    {
        dr.EnemyManager manager = new dr.EnemyManager();
        TestZombie zombie = MakeZombie(Vector3.zero);
        TestZombie other = MakeZombie(Vector3.zero);

        manager.AddEnemy(zombie);
        manager.AddEnemy(zombie);
        manager.AddEnemy(other);
        manager.RemoveEnemy(other);
        manager.SetEnemiesTarget(other);

        // A second add of the same enemy is ignored and a removed one is gone, so only the first
        // zombie is left to be given the target.
        Assert.Equal(new dr.Enemy[] { zombie }, manager.Enemies);
        // Removing an enemy also takes it out of the update queue.
        Assert.False(other.inUpdateQueue);
        Assert.Same(other, zombie.attacked);
    }

    [Fact]
    public void WeaponsLoadTheirPrefabAndTheHcVariantSharesIt()
    {
        DR_Weapon weapon = new GameObject("weapon").AddComponent<DR_Weapon>();

        weapon._WeaponID = "stakeGun";
        Weapon plain = weapon.LoadWeapon();
        weapon._WeaponID = "stakeGun_hc";
        Weapon hc = weapon.LoadWeapon();
        weapon._WeaponID = "noSuchGun";

        Assert.IsType<StakeGun>(plain);
        // The "_hc" ID loads the same prefab as the plain ID.
        Assert.Same(plain, hc);
        // An unknown weapon ID gives null.
        Assert.Null(weapon.LoadWeapon());
    }

    [Fact]
    public void SkinnedMeshBonesAreCachedPerMeshAndAnimationEventsForwarded()
    {
        Mesh mesh = new Mesh();
        GameObject prefab = new GameObject("skin");
        SkinnedMeshRenderer skin = prefab.AddComponent<SkinnedMeshRenderer>();
        skin.sharedMesh = mesh;
        skin.bones = new[] { new GameObject("hip").transform, new GameObject("spine").transform };
        skin.bones[0].parent = skin.bones[1].parent = prefab.transform;
        EngineLoop.ClearLog();

        dr.SkinnedMeshBonesProvider.AddSkinPrefab(prefab, new Mesh());
        // Registering the prefab with a different mesh stores nothing for this one.
        Assert.Null(dr.SkinnedMeshBonesProvider.GetMeshBones(mesh));
        dr.SkinnedMeshBonesProvider.AddSkinPrefab(prefab, mesh);
        skin.bones[0].name = "renamed";
        // A second registration with changed bone names logs a mesh mismatch error and keeps the
        // first names.
        dr.SkinnedMeshBonesProvider.AddSkinPrefab(prefab, mesh);
        string[] bones = dr.SkinnedMeshBonesProvider.GetMeshBones(mesh);
        // Changing the returned array does not change the cache, as the assert below shows.
        bones[0] = "changed";

        Assert.Contains(EngineLoop.log, l => l.type == LogType.Error && l.message.Contains("mesh mismatch"));
        Assert.Equal(new[] { "hip", "spine" }, dr.SkinnedMeshBonesProvider.GetMeshBones(mesh));

        Transform bone = skin.bones[0];
        bone.position = new Vector3(0f, 1f, 0f);
        skin.bones = new[] { bone };
        // One bone at height 1 and a 0.04-unit square in the plane x 0, made of two triangles.
        skin.sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0.04f), new Vector3(0f, 0.04f, 0f), new Vector3(0f, 0.04f, 0.04f) },
            triangles = new[] { 0, 1, 2, 1, 3, 2 },
            boneWeights = new BoneWeight[4].Select(w => new BoneWeight { weight0 = 1f }).ToArray(),
            bindposes = new[] { Matrix4x4.identity },
        };
        pellavel.SkinnedCollisionHelper helper = new pellavel.SkinnedCollisionHelper();
        helper.Init(skin);
        int triangle;
        Vector3 point;
        // The ray from −x hits the second triangle, which starts at index 3 of the triangle list,
        // at the bone-moved point (0, 1.03, 0.03).
        Assert.True(helper.Raycast(new Ray(new Vector3(-1f, 1.03f, 0.03f), Vector3.right), out triangle, out point));
        Assert.Equal(3, triangle);
        Assert.Equal(0f, (point - new Vector3(0f, 1.03f, 0.03f)).magnitude, 4);
        // The same point reached from +x is not hit, so the raycast sees the faces from one side
        // only.
        Assert.False(helper.Raycast(new Ray(new Vector3(1f, 1.03f, 0.03f), Vector3.left), out triangle, out point));
        Assert.False(helper.Raycast(new Ray(new Vector3(1f, 1.03f, 0.03f), Vector3.right), out triangle, out point));

        AnimationEventTransmitter transmitter = prefab.AddComponent<AnimationEventTransmitter>();
        AnimationEvent received = null;
        AnimationEvent sent = new AnimationEvent();
        // Without a delegate, Event1 must not throw.
        transmitter.Event1(sent);
        transmitter.m_delegate1 = ae => received = ae;
        transmitter.Event1(sent);
        Assert.Same(sent, received);
        Object.Destroy(prefab);
    }
}
