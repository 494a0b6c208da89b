/*
 * A hand grenade whose fuse runs only after PullPin. From then on, Update adds game time each
 * frame. Once _ExplosionDelay is reached it detonates at the rigidbody's position: it damages and
 * pushes everything on the explosion layers within _ExplosionRadius through the static Explode,
 * spawns a decal, light and sound, fires the explosion handler once and destroys itself. Throw and
 * Drop both release the kinematic rigidbody with an impulse turned toward
 * App.LStates.Player_Direction and register the object for level light probes. They share
 * m_thrown, so only the first call of either one acts. LauncherGrenade also calls Explode.
 */
using UnityEngine;

public class Grenade : dr.Grenade
{
    public Vector3 _ThrowImpulse;

    public Vector3 _TorqueImpulse;

    public float _ExplosionDelay;

    public float _ExplosionPower;

    public float _ExplosionDamage;

    public float _ExplosionRadius;

    public GameObject _ExplosionParticles;

    public GameObject _ExplosionDecal;

    public Light _ExplosionLight;

    public float _ExplosionLightDuration;

    public AudioClip _ExplosionSound;

    public AudioSource _AudioSource;

    /// <summary>
    /// Static, so one value set through SetDamageMultiplier scales _ExplosionDamage for every
    /// Grenade at detonation; a multiplier of 2 turns 50 damage into 100 before distance falloff.
    /// </summary>
    private static float DAMAGE_MULTIPLIER = 1f;

    private Rigidbody m_rigidbody;

    private bool m_pinPulled;

    private bool m_thrown;

    private float m_downTimer;

    private float m_inverseExplosionRadius;

    /// <summary>
    /// Optional callback that gets _ExplosionLightDuration at detonation; it is cleared after the
    /// call so it runs at most once.
    /// </summary>
    private System.Action<float> m_explosionHandler;

    private int ENEMY_LAYER;

    private int EXPLOSION_LAYERS;

    private void Awake()
    {
        // Bitmasks for OverlapSphere: enemies on the "enemy" and "enemy_fat" layers, widened with
        // the "hat" and "kickable" layers so that loose physics objects are pushed too.
        ENEMY_LAYER = 1 << LayerMask.NameToLayer("enemy") | 1 << LayerMask.NameToLayer("enemy_fat");
        EXPLOSION_LAYERS = ENEMY_LAYER | 1 << LayerMask.NameToLayer("hat") | 1 << LayerMask.NameToLayer("kickable");

        m_pinPulled = false;
        m_thrown = false;
        m_downTimer = 0f;
        // Precomputed falloff factor for Explode; radius 4 gives 0.25, and a radius of zero or
        // below falls back to 1 instead of dividing by zero.
        m_inverseExplosionRadius = _ExplosionRadius > 0f ? 1f / _ExplosionRadius : 1f;

        m_rigidbody = GetComponentInChildren<Rigidbody>();
        // Kept kinematic so the grenade stays where it is held until Throw or Drop hands it to
        // physics.
        if (m_rigidbody)
            m_rigidbody.isKinematic = true;
    }

    public static void SetDamageMultiplier(float multiplier)
    {
        DAMAGE_MULTIPLIER = multiplier;
    }

    public void SetExplosionHandler(System.Action<float> explosionHandler)
    {
        m_explosionHandler = explosionHandler;
    }

    public void SetLightProbeAnchor(Transform anchor)
    {
        Renderer rend = GetComponentInChildren<Renderer>();
        if (rend)
            rend.probeAnchor = anchor;
    }

    public void PullPin()
    {
        // Repeated pulls are ignored, so the countdown never restarts; the fuse runs whether or
        // not the grenade has been thrown yet.
        if (m_pinPulled)
            return;

        m_downTimer = 0f;
        m_pinPulled = true;
    }

    public void Throw()
    {
        if (m_thrown)
            return;

        if (m_rigidbody)
        {
            m_rigidbody.isKinematic = false;
            // Turns the local _ThrowImpulse into world space around the player's direction; for
            // example, an impulse of (0, 2, 5) pushes 5 forward along that direction and 2 up.
            Quaternion rotation = Quaternion.LookRotation(App.LStates.Player_Direction, Vector3.up);
            Vector3 impulse = rotation * _ThrowImpulse;
            m_rigidbody.AddForce(impulse, ForceMode.Impulse);
            m_rigidbody.AddTorque(_TorqueImpulse, ForceMode.Impulse);
        }

        // Registers the grenade as a dynamic light-probe object; detonation or OnDestroy removes
        // it again, guarded by m_thrown.
        App.currentLevel.AddLightProbeObject(gameObject, false);
        m_thrown = true;
    }

    public void Drop()
    {
        if (m_thrown)
            return;

        if (m_rigidbody)
        {
            m_rigidbody.isKinematic = false;
            Quaternion rotation = Quaternion.LookRotation(App.LStates.Player_Direction, Vector3.up);
            // A drop uses a tenth of the throw impulse and torque, so the grenade falls near the
            // player instead of flying off.
            Vector3 impulse = rotation * (_ThrowImpulse * 0.1f);
            m_rigidbody.AddForce(impulse, ForceMode.Impulse);
            m_rigidbody.AddTorque(_TorqueImpulse * 0.1f, ForceMode.Impulse);
        }

        App.currentLevel.AddLightProbeObject(gameObject, false);
        m_thrown = true;
    }

    private void OnDestroy()
    {
        // Deregisters only if it was thrown and not yet deregistered by detonation, which clears
        // m_thrown first.
        if (m_thrown)
            App.currentLevel.RemoveLightProbeObject(gameObject);
    }

    private void Update()
    {
        if (!m_pinPulled)
            return;

        // Counts in game time rather than real time, so the countdown follows the game clock
        // rather than wall-clock time.
        m_downTimer += dri.App.gameDeltaTime;
        if (m_downTimer < _ExplosionDelay)
            return;

        Vector3 explosionPos = m_rigidbody ? m_rigidbody.transform.position : transform.position;

        if (_ExplosionParticles)
            dr.Particles.EmitParticles(_ExplosionParticles, explosionPos);

        // Counts the enemies for which Explode reports a kill of a still-alive target, then hands
        // the total to App.LStates.SetMaxExplodedZombies.
        int explodedCount = 0;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, _ExplosionRadius, EXPLOSION_LAYERS);
        foreach (Collider col in colliders)
        {
            if (!col)
                continue;

            // Each collider is passed with asGrenade true, so any kills are recorded as grenade
            // kills.
            if (Explode(col.gameObject, explosionPos, _ExplosionRadius, _ExplosionDamage * DAMAGE_MULTIPLIER, m_inverseExplosionRadius, _ExplosionPower, true))
                explodedCount++;
        }
        App.LStates.SetMaxExplodedZombies(explodedCount);

        // A decal is placed only when the blast is below 1.2 height, flattened to 0.1 and given a
        // random yaw so repeated decals differ.
        if (_ExplosionDecal && explosionPos.y < 1.2f)
        {
            Vector3 decalPos = explosionPos;
            decalPos.y = 0.1f;
            GameObject decal = Instantiate(_ExplosionDecal, decalPos, Quaternion.Euler(0f, dr.Rand.Value * 360f, 0f));
            App.currentLevel.AddLightProbeObject(decal, true);
        }

        if (_ExplosionLight && _ExplosionLightDuration > 0f)
        {
            Vector3 lightPos = explosionPos;
            lightPos.y += 1.5f;
            Light explosionLight = Instantiate(_ExplosionLight, lightPos, Quaternion.identity);
            if (explosionLight)
                Destroy(explosionLight.gameObject, _ExplosionLightDuration);
        }

        if (_ExplosionSound && _AudioSource && dr.Sound.soundEnabled)
        {
            AudioSource source = Instantiate(_AudioSource, explosionPos, Quaternion.identity);
            if (source)
            {
                source.clip = _ExplosionSound;
                source.volume = dr.Sound.soundVolume;
                source.Play();
                Destroy(source.gameObject, _ExplosionSound.length);
            }
        }

        if (m_explosionHandler != null)
        {
            m_explosionHandler(_ExplosionLightDuration);
            m_explosionHandler = null;
        }

        // m_thrown is cleared before Destroy, so the OnDestroy that follows does not remove the
        // light-probe object a second time.
        if (m_thrown)
        {
            App.currentLevel.RemoveLightProbeObject(gameObject);
            m_thrown = false;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Applies a blast to one object and returns true only when enemy.Explode succeeds on an enemy
    /// that was alive beforehand. An object without a Rigidbody is skipped. A body that is not a
    /// dr.Enemy only gets pushed.
    /// </summary>
    public static bool Explode(GameObject go, Vector3 explosionPos, float explosionRadius, float explosionDamage, float explosionDamageDistanceMultiplier, float explosionPower, bool asGrenade)
    {
        if (!go)
            return false;

        Rigidbody body = go.GetComponent<Rigidbody>();
        if (!body)
            return false;

        dr.Enemy enemy = body.GetComponent<dr.Enemy>();
        if (!enemy)
        {
            body.AddExplosionForce(explosionPower, explosionPos, explosionRadius, 1f, ForceMode.Impulse);
            return false;
        }

        // An enemy that is outside the update queue is added to App.enemies so that it is
        // processed after being hit.
        if (!enemy.inUpdateQueue)
            App.enemies.AddEnemy(enemy);

        Vector3 direction = enemy.position - explosionPos;
        float distance = direction.magnitude;

        // Enemies get three times the push given to other bodies.
        body.AddExplosionForce(explosionPower * 3f, explosionPos, explosionRadius, 1f, ForceMode.Impulse);

        // Damage falls off linearly with distance. For example, 100 damage with radius 5
        // (multiplier 0.2) at distance 2 gives 100 × (1 − 0.4) = 60. At distance 5 or more it
        // reaches zero or below and no damage is dealt.
        float damage = explosionDamage * (1f - distance * explosionDamageDistanceMultiplier);
        if (damage <= 0f)
            return false;

        // Normalises the direction so that enemy.Explode receives a unit vector.
        direction /= distance;

        bool wasAlive = enemy.Alive;
        if (!enemy.Explode(damage, direction))
            return false;

        // A kill is recorded whenever enemy.Explode returns true, while the return value also
        // requires that the enemy was alive before the hit.
        if (asGrenade)
            App.LStates.AddKilledZombie_Grenade(enemy.enemyType);
        else
            App.LStates.AddKilledZombie_Weapon(enemy.enemyType);

        return wasAlive;
    }
}
