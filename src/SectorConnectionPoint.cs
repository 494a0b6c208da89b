/*
 * Declares SectorConnectionPoint as an empty subclass of dr.SectorConnectionPoint.
 */
using UnityEngine;

public class SectorConnectionPoint : dr.SectorConnectionPoint
{        
}
