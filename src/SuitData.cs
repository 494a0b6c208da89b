/*
 * SuitData subclasses dr.SuitData with an empty body and nothing new.
 */
using UnityEngine;

public class SuitData : dr.SuitData
{
}
