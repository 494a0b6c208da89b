/*
 * A projectile that Launch sends off with an impulse and a constant upward force. Update keeps it
 * pointed along its velocity and destroys it 7 seconds after launch unless it has stuck. On
 * entering a trigger on a non-enemy layer it is destroyed. On an animated zombie it picks the bone
 * under the hit triangle, or the chest if nothing is hit, deals m_damage and reparents itself to
 * that bone. Stick then strips its physics components so it moves with the bone.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stake : MonoBehaviour
{
    public float _DamageDecreaceRate;

    public float _EnemyBlowRate;

    public float _HitImpulse;

    public float _UpForce;

    public TrailRenderer _TrailRenderer;

    private Transform m_transform;

    private Rigidbody m_rigidbody;

    private float m_damage;

    private bool m_sticked;

    private bool m_removeFromScene;

    private float m_launchTime;

    private int ENEMY_LAYER;

    /// <summary>
    /// Lifetime in game seconds, measured from m_launchTime, for a stake that never sticks.
    /// </summary>
    private float DESTROY_TIME = 7f;

    private void Awake()
    {
        ENEMY_LAYER = dr.Layers.enemies;
        m_transform = transform;
        m_rigidbody = GetComponentInChildren<Rigidbody>();
        m_sticked = false;
        m_removeFromScene = false;
        m_launchTime = 0f;
    }

    public void Launch(Vector3 dir, float impulse, float damage)
    {
        if (!m_rigidbody)
            return;

        m_damage = damage;
        m_rigidbody.AddForce(dir * impulse, ForceMode.Impulse);
        m_launchTime = dri.App.gameTime;

        // The added ConstantForce applies _UpForce on world y for as long as the stake flies;
        // Stick removes it.
        ConstantForce upForce = gameObject.AddComponent<ConstantForce>();
        if (upForce)
            upForce.force = new Vector3(0f, _UpForce, 0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Ignores further trigger events once stuck, since the collider is only removed by a
        // deferred Destroy.
        if (m_sticked)
            return;

        // Any trigger outside the enemy layers ends the stake at once.
        if ((1 << other.gameObject.layer & ENEMY_LAYER) == 0)
        {
            Destroy(gameObject);
            return;
        }

        SkinnedMeshRenderer skinnedRenderer = other.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        // Enemies without a skinned mesh or a Zombie_Animated component are ignored, and the stake
        // keeps flying.
        if (!skinnedRenderer)
            return;

        Zombie_Animated zombie = other.GetComponent<Zombie_Animated>();
        if (!zombie)
            return;

        // Uses the z size of the collider's world bounds as the stake length for positioning.
        float stakeLength = GetComponent<Collider>().bounds.size.z;
        Vector3 flyDir = m_rigidbody.velocity.normalized;

        Ray ray = new Ray();
        ray.direction = flyDir;
        // The ray starts 2 units back along the flight path, so it can hit the surface that the
        // tip has already crossed.
        ray.origin = m_transform.position - flyDir * 2f;

        Transform bone;
        int triangleIndex;
        Vector3 hitPoint;
        if (!zombie.Raycast(ray, out triangleIndex, out hitPoint))
        {
            // If the mesh is missed, the stake goes to the chest bone, set half its length short
            // of the chest position.
            bone = zombie.chest;
            hitPoint = zombie.chestPosition - flyDir * (stakeLength * 0.5f);
        }
        else
        {
            Mesh mesh = skinnedRenderer.sharedMesh;
            int[] triangles = mesh.triangles;
            int[] vertices = new int[] { triangles[triangleIndex], triangles[triangleIndex + 1], triangles[triangleIndex + 2] };
            BoneWeight[] boneWeights = mesh.boneWeights;

            // Sums bone weights over the hit triangle's three vertices. For example, bone 3 with
            // 0.7, 1.0 and 0.4 and bone 5 with 0.3 and 0.6 give totals of 2.1 and 0.9, so bone 3
            // is chosen.
            Dictionary<int, float> weights = new Dictionary<int, float>(8);
            for (int i = 0; i < 3; i++)
            {
                BoneWeight bw = boneWeights[vertices[i]];
                float weight;

                weights.TryGetValue(bw.boneIndex0, out weight);
                weights[bw.boneIndex0] = weight + bw.weight0;

                weights.TryGetValue(bw.boneIndex1, out weight);
                weights[bw.boneIndex1] = weight + bw.weight1;

                weights.TryGetValue(bw.boneIndex2, out weight);
                weights[bw.boneIndex2] = weight + bw.weight2;

                weights.TryGetValue(bw.boneIndex3, out weight);
                weights[bw.boneIndex3] = weight + bw.weight3;
            }

            float maxWeight = -1f;
            int boneIndex = 0;
            foreach (KeyValuePair<int, float> pair in weights)
            {
                // Only a strictly greater sum replaces the current best, so on a tie the bone met
                // first during enumeration is kept.
                if (pair.Value <= maxWeight)
                    continue;

                maxWeight = pair.Value;
                boneIndex = pair.Key;
            }

            bone = skinnedRenderer.bones[boneIndex];
        }

        zombie.AttachGameObject(gameObject);
        // A kill is counted only when Hurt returns true, and it is recorded as a weapon kill.
        if (zombie.Hurt(m_damage, m_rigidbody.velocity.normalized, _HitImpulse, true))
            App.LStates.AddKilledZombie_Weapon(zombie.enemyType);

        // Backs the stake off the hit point by 40% of its length along the flight direction;
        // length 1 gives 0.4, and the stake is then parented to the chosen bone.
        m_transform.position = hitPoint - flyDir * (stakeLength * 0.4f);
        m_transform.parent = bone;

        Stick();
    }

    private void Update()
    {
        // After Stick destroys the rigidbody, Unity's null check fails, so the rotation stops
        // following the velocity.
        if (m_rigidbody)
        {
            Vector3 velocityDir = m_rigidbody.velocity.normalized;
            if (velocityDir.sqrMagnitude > 0f)
                m_transform.rotation = Quaternion.LookRotation(velocityDir);
        }

        // Stuck stakes are never timed out here and stay on the zombie.
        if (!m_sticked && m_launchTime + DESTROY_TIME < dri.App.gameTime)
        {
            if (m_removeFromScene)
                App.currentLevel.RemoveLightProbeObject(gameObject);

            Destroy(gameObject);
        }
    }

    private void Stick()
    {
        // Removes the force, rigidbody, collider and trail, so the stake is no longer simulated
        // and just follows its parent bone.
        m_sticked = true;

        if (GetComponent<ConstantForce>())
            Destroy(GetComponent<ConstantForce>());

        if (m_rigidbody)
            Destroy(m_rigidbody);

        if (GetComponent<Collider>())
            Destroy(GetComponent<Collider>());

        if (_TrailRenderer)
            Destroy(_TrailRenderer);
    }
}
