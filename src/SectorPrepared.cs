/*
 * Declares SectorPrepared in the global namespace as an empty subclass of dr.SectorPrepared.
 */
using UnityEngine;

public class SectorPrepared : dr.SectorPrepared
{        
}
