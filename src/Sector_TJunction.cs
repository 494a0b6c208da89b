/*
 * Declares Sector_TJunction as an empty subclass of dr.Sector_TJunction.
 */
using UnityEngine;

public class Sector_TJunction : dr.Sector_TJunction
{        
}
