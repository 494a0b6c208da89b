/*
 * Puts dr.Account.InspectorDailyChallenge in the global namespace and adds no members.
 */
using UnityEngine;
using dri;

public class DailyChallenge : dr.Account.InspectorDailyChallenge{
}
