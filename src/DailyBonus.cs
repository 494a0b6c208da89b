/*
 * Puts dr.DailyBonus in the global namespace, adding nothing of its own.
 */
using UnityEngine;
using dr;

public class DailyBonus : dr.DailyBonus
{
}
