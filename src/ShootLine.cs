/*
 * Makes the nested dr.ShootEffectManager.ShootLine type available as top-level ShootLine.
 */
using UnityEngine;

public class ShootLine : dr.ShootEffectManager.ShootLine
{
}
