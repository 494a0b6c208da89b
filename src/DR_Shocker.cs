/*
 * DR_Shocker subclasses dr.Shocker without adding fields, methods or overrides.
 */
using UnityEngine;

public class DR_Shocker : dr.Shocker
{
}
