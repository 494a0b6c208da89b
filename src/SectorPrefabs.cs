/*
 * Declares SectorPrefabs in the global namespace as an empty subclass of dr.SectorPrefabs.
 */
using UnityEngine;

public class SectorPrefabs : dr.SectorPrefabs
{                
}
