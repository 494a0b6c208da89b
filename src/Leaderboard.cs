/*
 * Leaderboard adds no members to dr.Leaderboard; all behaviour is inherited.
 */
using UnityEngine;

public class Leaderboard : dr.Leaderboard
{
}
