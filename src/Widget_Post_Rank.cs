using UnityEngine;

/// <summary>
/// The player's rank icon and number in a posted picture.
/// </summary>
public class Widget_Post_Rank : Widget_Post
{
	public class Params
	{
		public DRStyle_Image rankIcon = null;
		public int rankNumber = 0;
	}
}
