/*
 * Suit reporting SuitType.Magnet, with distance, magnet speed and off and on color settings.
 */
using UnityEngine;

public class Suit_Magnet : dr.Suit
{
    public float _Distance;

    public float _MagnetSpeed;

    public Color _OffColor;

    public Color _OnColor;

    public override SuitType suitType
    {
        get { return SuitType.Magnet; }
    }
}
