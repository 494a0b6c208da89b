/*
 * Holds the ad settings set in the inspector: an app ID and parameter, and a list of reward zones.
 * GetZones turns the zones into VideoZone objects and leaves out incomplete entries. The result is
 * an empty array when the zone list is null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using pellavel.ads;

public class AdParams : MonoBehaviour
{
	[Serializable]
	public class Params {
		public string	_AppID;
		public string	_AppParam;
	};

	[Serializable]
	public class Zone {
		public string	_Name;
		public string	_ID;
		public string	_IDAndroid;
		public string	_Currency;
	};

	[SerializeField] Params _Android;

	public Zone[] _Zones;

	public string appID { get { return _Android._AppID; } }

	public string appParam { get { return _Android._AppParam; } }

	public VideoZone[] GetZones()
	{
		return GetZones(_Zones);
	}

	VideoZone[] GetZones(Zone[] _zones)
	{
		if (_zones == null)
			return new VideoZone[0];

		List<VideoZone> _videoZones = new List<VideoZone>();
		foreach (Zone _zone in _zones) {
			if (string.IsNullOrEmpty(_zone._Name) || string.IsNullOrEmpty(_zone._Currency))
				continue;
			
			// The Android ID wins when it is set, and otherwise the shared _ID is used. A zone
			// with only _ID set keeps it, a zone with both set takes _IDAndroid, and a zone with
			// neither is skipped.
			string _zoneID = _zone._ID;
			if (!string.IsNullOrEmpty(_zone._IDAndroid))
				_zoneID = _zone._IDAndroid;

			if (string.IsNullOrEmpty(_zoneID))
				continue;

			_videoZones.Add(new VideoZone(_zone._Name, _zoneID, _zone._Currency));
		}

		return _videoZones.ToArray();
	}
}
