/*
 * Defines shared UI value types: size scaling modes, screen styles, horizontal and vertical
 * alignment, and a touch record.
 */
using UnityEngine;


namespace ui {
    /// <summary>
    /// Default is first, so it is the zero value an unset SizeScale field holds.
    /// </summary>
    public enum SizeScale {
        Default,
        Min,
        Max,
        Proportional,
        NoScale
    }

    public enum ScreenStyle {
        IPad,
        IPhone,
        IPhone5,
    }

    public enum HAlign
    {
        Left,
        Right,
        Center_C,
        Center_L,
        Center_R,
        Left_C,
        Left_R,
        Right_L,
        Right_C
    }

    public enum VAlign
    {
        Top,
        Bottom,
        Center_C,
        Center_T,
        Center_B,
        Top_C,
        Top_B,
        Bottom_T,
        Bottom_C
    }

    /// <summary>
    /// A value record for one touch; default(Touch) has id 0 at 0,0 with phase None, since None is
    /// that enum's zero.
    /// </summary>
    public struct Touch {
        public enum Phase {
            None,
            Begin,
            Move,
            End,
            Abort,
        }
        
        public int id;
        public int x;
        public int y;
        public float deltaTime;
        public Phase phase;
    }
}
