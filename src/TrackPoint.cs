/*
 * TrackPoint inherits everything from dr.TrackPoint and adds no members.
 */
using UnityEngine;

public class TrackPoint : dr.TrackPoint
{
}
