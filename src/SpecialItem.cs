/*
 * Empty subclass of dr.SpecialItem; every member is inherited.
 */
using UnityEngine;

public class SpecialItem : dr.SpecialItem
{
}
