/*
 * Places a glow marker on a targeted enemy's chest. The marker wobbles along two sine waves, is
 * shifted toward the hand holding the weapon, and snaps to the first enemy surface hit by a ray
 * from _LaserPoint. The glow instance is created in Awake and destroyed in OnDestroy, and
 * UpdateSight(null) hides it. EnableShowroomMode switches between the showroom and game laser
 * objects.
 */
using UnityEngine;

public class LaserSight : MonoBehaviour
{
    public float _0MetersWidth;

    public float _100MetersWidth;

    public Transform _LaserPoint;

    public float _TargetAmplitude;

    public float _TargetFreq;

    public GameObject _TargetGlow;

    public GameObject _ShowroomLaser;

    public GameObject _GameLaser;

    private GameObject m_targetGlow;

    /// <summary>
    /// Set by SetHand, which also moves m_shift 0.07 sideways toward that hand, left being negative
    /// x.
    /// </summary>
    private bool m_left;

    private bool m_showroomMode;

    private Vector3 m_shift = Vector3.zero;

    private void Awake()
    {
        if (_ShowroomLaser)
            _ShowroomLaser.SetActive(false);

        if (_TargetGlow)
        {
            m_targetGlow = Instantiate(_TargetGlow);
            m_targetGlow.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        if (m_targetGlow)
        {
            Destroy(m_targetGlow);
            m_targetGlow = null;
        }
    }

    public void EnableShowroomMode(bool enable)
    {
        // m_showroomMode starts false, so a first call with false returns without touching
        // _GameLaser.
        if (m_showroomMode == enable)
            return;

        m_showroomMode = enable;

        if (_ShowroomLaser)
            _ShowroomLaser.SetActive(enable);

        if (_GameLaser)
            _GameLaser.SetActive(!enable);
    }

    public void SetHand(bool left)
    {
        m_left = left;
        m_shift.x = left ? -0.07f : 0.07f;
    }

    public void UpdateSight(dr.Enemy enemy)
    {
        if (!enemy)
        {
            if (m_targetGlow)
                m_targetGlow.SetActive(false);
            return;
        }

        Vector3 laserPos = _LaserPoint.position;

        // The phase advances by 2π per second times _TargetFreq; at frequency 0.5 and game time 1
        // it is π.
        float phase = dri.App.gameTime * _TargetFreq * Mathf.PI * 2f;
        if (m_left)
        {
            // Offsetting and stretching the left-hand phase keeps its wobble out of step with the
            // right hand's.
            phase += 3f;
            phase *= 1.1f;
        }

        float offsetX = Mathf.Sin(phase) * _TargetAmplitude;
        // Y runs at 1.1 times the X frequency, so the offset traces a shifting loop instead of a
        // straight line.
        float offsetY = Mathf.Sin(phase * 1.1f) * _TargetAmplitude;

        Vector3 target = enemy.chestPosition;
        Vector3 flatDir = target - laserPos;
        flatDir.y = 0f;
        float flatDistance = flatDir.magnitude;
        flatDir /= flatDistance;

        // The rotation faces the enemy on the horizontal plane only, so offsetX moves the point
        // sideways and offsetY moves it vertically relative to the aim.
        Quaternion rotation = Quaternion.LookRotation(flatDir);
        target += rotation * (new Vector3(offsetX, offsetY, 0f) + m_shift);
        target.y -= 0.1f;

        RaycastHit hit;
        // If a ray of up to 100 units hits an enemy, the glow sits on that surface; otherwise it
        // stays at the computed point.
        if (Physics.Raycast(laserPos, target - laserPos, out hit, 100f, dr.Layers.enemies))
            target = hit.point;

        if (m_targetGlow)
        {
            m_targetGlow.transform.position = target;
            m_targetGlow.SetActive(true);
        }
    }
}
