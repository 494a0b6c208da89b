/*
 * Declares Sector_LeftTurn as an empty subclass of dr.Sector_LeftTurn.
 */
using UnityEngine;

public class Sector_LeftTurn : dr.Sector_LeftTurn
{      
}
