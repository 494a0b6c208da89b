/*
 * Declares Sector_Street in the global namespace as an empty subclass of dr.Sector_Street.
 */
using UnityEngine;

public class Sector_Street : dr.Sector_Street
{            
}
