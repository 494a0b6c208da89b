/*
 * Declares Sector_RightTurn as an empty subclass of dr.Sector_RightTurn.
 */
using UnityEngine;

public class Sector_RightTurn : dr.Sector_RightTurn
{      
}
