/*
 * A launched grenade whose timer starts at Awake and advances every frame, exploding once
 * _ExplosionDelay is reached. Touching an enemy-layer object sets the timer to the delay, so it
 * detonates on the next Update. The blast reuses Grenade.Explode with asGrenade false, so kills
 * are recorded as weapon kills. It then spawns a decal, light and sound and destroys itself.
 * Unlike Grenade, it has no pin, no handler, no kill count and no light-probe registration of
 * itself. Its DAMAGE_MULTIPLIER is a separate static value from Grenade's.
 */
using UnityEngine;

public class LauncherGrenade : MonoBehaviour 
{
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

    private static float DAMAGE_MULTIPLIER = 1f;

    private Rigidbody m_rigidbody;

    private float m_downTimer;

    private float m_inverseExplosionRadius;

    private int ENEMY_LAYER;

    private int EXPLOSION_LAYERS;

    private void Awake()
    {
        ENEMY_LAYER = dr.Layers.enemies;
        // Explosion layers are the enemy mask plus the hat and kickable layers, converted to
        // bitmasks.
        EXPLOSION_LAYERS = ENEMY_LAYER | dr.Layers.ToMask(dr.Layers.hat) | dr.Layers.ToMask(dr.Layers.kickable);

        m_downTimer = 0f;
        // Radius 4 gives a falloff factor of 0.25; a radius of zero or below falls back to 1.
        m_inverseExplosionRadius = _ExplosionRadius > 0f ? 1f / _ExplosionRadius : 1f;

        // The rigidbody is left as configured and is not made kinematic, so physics acts on it
        // from the start.
        m_rigidbody = GetComponentInChildren<Rigidbody>();
    }

    public static void SetDamageMultiplier(float multiplier)
    {
        DAMAGE_MULTIPLIER = multiplier;
    }

    public void Throw(Vector3 throwDir, float throwImpulse)
    {
        // Without a rigidbody the launch does nothing, yet the timer still runs and the grenade
        // still explodes in place.
        if (!m_rigidbody)
            return;

        // throwDir is scaled as given, so its length multiplies throwImpulse; a unit vector
        // applies exactly throwImpulse.
        m_rigidbody.AddForce(throwDir * throwImpulse, ForceMode.Impulse);
        m_rigidbody.AddTorque(_TorqueImpulse, ForceMode.Impulse);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // (1 << layer) & mask is zero when the hit object's layer is outside the enemy mask, so
        // hits on other objects leave the timer alone.
        if ((1 << collision.gameObject.layer & ENEMY_LAYER) == 0)
            return;

        // Setting the timer to the delay meets the explosion check on the next Update.
        m_downTimer = _ExplosionDelay;
    }

    private void Update()
    {
        m_downTimer += dri.App.gameDeltaTime;
        if (m_downTimer < _ExplosionDelay)
            return;

        Vector3 explosionPos = m_rigidbody ? m_rigidbody.transform.position : transform.position;

        if (_ExplosionParticles)
            dr.Particles.EmitParticles(_ExplosionParticles, explosionPos);

        Collider[] colliders = Physics.OverlapSphere(explosionPos, _ExplosionRadius, EXPLOSION_LAYERS);
        foreach (Collider col in colliders)
        {
            if (!col)
                continue;

            // The return value is ignored here, and asGrenade false records kills through
            // AddKilledZombie_Weapon.
            Grenade.Explode(col.gameObject, explosionPos, _ExplosionRadius, _ExplosionDamage * DAMAGE_MULTIPLIER, m_inverseExplosionRadius, _ExplosionPower, false);
        }

        // The decal also requires App.currentLevel, because the decal is registered with it as a
        // light-probe object.
        if (_ExplosionDecal && explosionPos.y < 1.2f && App.currentLevel)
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

        Destroy(gameObject);
    }
}
