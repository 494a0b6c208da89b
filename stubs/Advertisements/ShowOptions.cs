// Stand-in for the ad service (UnityEngine.Advertisements): options for showing an ad.
using System;

namespace UnityEngine.Advertisements
{
	/// <summary>Options for Advertisement.Show.</summary>
	public class ShowOptions
	{
		/// <summary>Called with how the ad ended.</summary>
		public Action<ShowResult> resultCallback { get; set; }
	}
}
