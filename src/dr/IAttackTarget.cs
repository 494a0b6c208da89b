using UnityEngine;

namespace dr
{
    /// <summary>
    /// 角色体接口，物理射线与爆炸检测接口
    /// 带有这个接口的物体才可以受攻击与爆炸伤害
    /// </summary>
    public interface IAttackTarget
    {
        /// <summary>
        /// 是否可攻击
        /// </summary>
        bool valid { get; }
        /// <summary>
        /// 几何中心位置
        /// </summary>
        Vector3 position { get; }

        /// <summary>
        /// Head point, kept separate from the geometric centre in position.
        /// </summary>
        Vector3 headPosition { get; }

        Vector3 chestPosition { get; }
        
        /// <summary>
        /// 受到攻击伤害
        /// </summary>
        bool Hurt(float amount, Vector3 fromDirection, bool fragmentOnDeath);

        /// <summary>
        /// Same as the three-argument Hurt, plus a flag for showing blood.
        /// </summary>
        bool Hurt(float amount, Vector3 fromDirection, bool fragmentOnDeath, bool showBlood);

        /// <summary>
        /// 爆炸检测，给爆炸特效使用
        /// </summary>
        bool Explode(float amount, Vector3 fromDirection);

        /// <summary>
        /// 用于统计单个武器的爆头次数
        /// </summary>
        void HeadShot();
    }
}
