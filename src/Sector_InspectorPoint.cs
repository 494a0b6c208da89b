/*
 * Serializable pair of a SectorConnectionPoint and a TrackPoint, shown as one inspector entry.
 */
using UnityEngine;

[System.Serializable]
public class Sector_InspectorPoint
{        
    public SectorConnectionPoint connectionPoint;

    public TrackPoint trackPoint;
}
