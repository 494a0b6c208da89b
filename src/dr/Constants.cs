/*
 * Supplies fixed configuration values through static read-only properties: wait limits for
 * purchases, product listing and restore, uploads, posts, login and multiplayer joins, then music
 * volume levels and fade durations, then share text and web addresses for the site, social pages,
 * rating, support and legal pages. Nothing is stored in fields. Each getter returns a literal or
 * builds its string on every read, so a value changes only by editing its getter. The class holds
 * no state and needs no setup before use.
 */
using UnityEngine;
using pellavel;

namespace dr
{
	public class Constants
	{
		static public float waitPurchaseTime		{ get { return 30; }}
		static public float waitProductListTime		{ get { return 8;  }}
		static public float waitProductRestoreTime	{ get { return 30; }}
		
		static public float waitUploadGameData		{ get { return 15; }}
		static public float waitPostTime			{ get { return 20; }}
		static public float waitLoginTime			{ get { return 15; }}
		static public float waitMultiplayerJoinTime { get { return 30; }}
		
		static public float maxWaitSkipDT			{ get { return 1;  }}
		
		static public float musicVolume_Defeat		{ get { return 0.1f;	}}
		static public float musicVolume_Pause		{ get { return 0.2f;	}}
		static public float musicVolume_PauseDuration { get { return 0.1f;	}}
		static public float musicVolume_Win			{ get { return 0.2f;	}}
		static public float musicVolume_WinDuration	{ get { return 0.3f;	}}
		static public float musicCrossfadeDuration	{ get { return 1f;		}}
		
		static public string galreNex_SiteUrl		  { get { return "http://www.studio.example";	}}
		static public string galreNex_MobileSiteUrl  { get { return "http://news.studio.example";	}}
		static public string galreNex_NewsSiteUrl	  { get { return "http://news.studio.example";		}}
		static public string galreNex_FacebookWebUrl { get { return "https://www.facebook.com/examplestudio";		}}
		static public string galreNex_FacebookAppUrl { get { return "fb://page/000000000000000";		}}
		static public string galreNex_TwitterUrl	  { get { return "http://twitter.com/examplestudio";			}}
		
		static public string rateUsURL				  { get { return "market://details?id=com.example.deadroute"; }}
		
		static public string deadRouteUrl_Site			{ get { return "http://studio.example/deadroute/"; }}
		/// <summary>
		/// Builds a mailto link with no recipient. The subject and body are escaped with
		/// Url.EscapeURL. The escaped line feed %0A and the site address are then appended
		/// unescaped, so the address starts a new line of the body.
		/// </summary>
		static public string inviteFriends_emailURL		{ 
			get { return "mailto:?subject="+Url.EscapeURL("Try to survive!")
				+"&body="+Url.EscapeURL(deadRouteShareText)
				+"%0A"+deadRouteUrl_Site;
			}
		}
		static public string deadRouteShareText {
			get { return "Dead Route is an extremely hardcore action with zombies, blood, and tonnes of madness! How long will you survive? Check it out in Dead Route!"; }
		}
		
		/// <summary>
		/// A shorter form of the share text, separate from deadRouteShareText and used on its own.
		/// </summary>
		static public string deadRouteShareText_Twitter {
			get { return "Dead Route is a hardcore action with zombies, blood, and tonnes of madness! How long will you survive?";}
		}
		
		static public string privacyUrl	{ get { return "http://studio.example/privacy/";				}}
		static public string termsUrl	{ get { return "http://studio.example/terms.html";			}}
		static public string supportUrl	{ get { return "http://studio.example/#contact_anchor";	}}
		
	}
}
