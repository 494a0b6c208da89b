/*
 * Declares Sector_Finish in the global namespace as an empty subclass of dr.Sector_Finish.
 */
using UnityEngine;

public class Sector_Finish : dr.Sector_Finish
{      
}
