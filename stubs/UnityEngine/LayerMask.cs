// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A set of layers as bits; layer names come from a fixed table: Unity's built-in layers (Default 0, TransparentFX 1,
    /// Ignore Raycast 2, Water 4, UI 5) and the game's (enemy 8, enemy_fat 9, hat 10, kickable 11, player 12, ground 13).
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        #region Fields
        static readonly string[] m_names = new string[32];

        int m_mask;
        #endregion

        #region Construction
        static LayerMask()
        {
            m_names[0] = "Default";
            m_names[1] = "TransparentFX";
            m_names[2] = "Ignore Raycast";
            m_names[4] = "Water";
            m_names[5] = "UI";
            m_names[8] = "enemy";
            m_names[9] = "enemy_fat";
            m_names[10] = "hat";
            m_names[11] = "kickable";
            m_names[12] = "player";
            m_names[13] = "ground";
        }
        #endregion

        #region Properties
        public int value
        {
            get { return m_mask; }
            set { m_mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m = new LayerMask();
            m.m_mask = intVal;
            return m;
        }
        #endregion

        #region Names
        /// <summary>The layer index of the name, or -1 when unknown.</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < m_names.Length; i++)
                if (m_names[i] != null && m_names[i] == layerName)
                    return i;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < m_names.Length ? m_names[layer] ?? string.Empty : string.Empty;
        }

        /// <summary>The mask with the bits of the named layers (unknown names are skipped).</summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
        #endregion
    }
}
