/*
 * A MonoBehaviour component with no members or behavior of its own.
 */
using UnityEngine;

public class Empty : MonoBehaviour
{
}
