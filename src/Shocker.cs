/*
 * FunItem subclass that holds shoot-line, particle, discharge-sound and discharge-light settings.
 */
using UnityEngine;

public class Shocker : FunItem 
{
    public ShootLine _ShootLineEffect;

    public GameObject _ShockParticles;

    public AudioClip _DischargeSound;

    public Light _DischargeLight;

    public float _DischargeLightTime;
}
