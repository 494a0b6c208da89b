/*
 * Declares Sector_Crossroads as an empty subclass of dr.Sector_Crossroads.
 */
using UnityEngine;

public class Sector_Crossroads : dr.Sector_Crossroads
{            
}
