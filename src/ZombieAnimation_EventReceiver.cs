/*
 * Global subclass of dr.ZombieAnimation_EventReceiver that declares no members.
 */
using UnityEngine;

public class ZombieAnimation_EventReceiver : dr.ZombieAnimation_EventReceiver
{
}
