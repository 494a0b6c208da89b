/*
 * SceneSettings inherits dr.SceneSettings unchanged and declares no members.
 */
using UnityEngine;

public class SceneSettings : dr.SceneSettings
{
}
