/*
 * Top-level subclass of dr.render.ResourceTexture with an empty body.
 */
using UnityEngine;

public class ResourceTexture : dr.render.ResourceTexture
{
}
