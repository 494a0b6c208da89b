/*
 * Keeps a game UTC time that can be corrected by a clock read from a web response. Init restores
 * the last saved time and offset from the "time" prefs and starts a request. ManualUpdate, called
 * each frame, moves the stored time forward to the device clock; once the request finishes, it
 * reads the response's Date header and keeps the server offset only when it exceeds 60 seconds.
 * Time and offset are saved on pause and after a successful sync.
 */
using System;
using UnityEngine;

namespace dr
{
    public class Time
    {
        #region Public

        /// <summary>
        /// Last recorded device time plus the server offset; it only advances when ManualUpdate
        /// runs.
        /// </summary>
        public DateTime timeUTC { get { return m_timeUTC + m_delta; } }
        /// <summary>
        /// Goes up whenever a sync attempt ends and updates the time, so a caller can compare it
        /// with a stored value to notice a change.
        /// </summary>
        public int passport { get { return m_passport; } }
        public bool hasServerTime { get { return m_hasServerTime; } }
        public bool onTimeSynk { get { return (null != m_request); } }
        public void Init()
        {
            var prefs = PlayerPreferences.instance.GetPrefs("time");
            if (prefs.HasKey("lastTime"))
            {
                m_timeUTC = prefs.GetTime("lastTime");
                // The offset is stored as float seconds.
                m_delta = TimeSpan.FromSeconds(prefs.GetFloat("timeDelta"));
            }
            else
            {
                m_timeUTC = DateTime.UtcNow;
                m_delta = TimeSpan.FromSeconds(0);
            }
            
            RequestTime();
            m_initialized = true;
        }
        /// <summary>
        /// Pausing saves; resuming asks for the time again, because the device clock may have
        /// changed while the app was suspended.
        /// </summary>
        public void OnPause(bool pause)
        {
            if (!m_initialized) return;

            if (pause)
            {
                Save(); 
            } else {
                RequestTime(); 
            }
        }
    	public void ManualUpdate()
        {
            if (!m_initialized) return;

            DateTime currentTime = DateTime.UtcNow; 
            if (null == m_request)
            {
                // With no request pending, time only moves forward, so a device clock set back
                // does not rewind it.
                if (currentTime > m_timeUTC) m_timeUTC = currentTime;
            }
            else
            {
                if (m_request.isDone)
                {
                    string serverTimeStr;
        			DateTime serverTime;
                    // A missing or unparsable Date header ends the sync without changing the
                    // offset.
                    if (!m_request.responseHeaders.TryGetValue("DATE", out serverTimeStr) || !DateTime.TryParse(serverTimeStr, out serverTime))
                    {
                        m_request = null;
                        if (currentTime > m_timeUTC)
                        {
                            m_timeUTC = currentTime;
                            m_passport++;
                        }
                    }
                    else
                    {
                        // Example: server 12:02:00, device 12:00:00 gives +120 s, which is kept; a
                        // 30 s difference is dropped and the offset becomes zero.
                        var newDT = serverTime.ToUniversalTime();
                        var newDelta = newDT - currentTime;

                        m_delta = Mathf.Abs((float)newDelta.TotalSeconds) > 60f ? newDelta : TimeSpan.FromSeconds(0);
                        m_timeUTC = currentTime;
                        m_request = null;
                        m_passport++;
                        m_hasServerTime = true;
                        
                        Save();
                    }
                } else {
                    // A request still unfinished after 30 seconds is abandoned and handled like a
                    // failure.
                    if ((currentTime - m_requestTimeUTC).TotalSeconds > 30)
                    {
                        m_request = null;
                        if (currentTime > m_timeUTC)
                        {
                            m_timeUTC = currentTime;
                            m_passport++;
                        }
                    }
                }
            }
    	}
        
        #endregion

        #region Private

        WWW m_request;
        int m_passport;
        bool m_hasServerTime;
        bool m_initialized;

        /// <summary>
        /// Zero ticks until Init sets it.
        /// </summary>
        DateTime m_timeUTC = new DateTime(0);
        TimeSpan m_delta = TimeSpan.FromSeconds(0.0);
        
        DateTime m_requestTimeUTC = DateTime.UtcNow;

        private void RequestTime()
        {
            m_hasServerTime = false;
            // Any reachable HTTP response serves, since only its Date header is read.
            m_request = new WWW("http://google.com");
            m_requestTimeUTC = DateTime.UtcNow;
        }

        private void Save()
        {
            var prefs = PlayerPreferences.instance.GetPrefs("time");
            prefs.SetTime(m_timeUTC, "lastTime");
            prefs.SetFloat((float)m_delta.TotalSeconds, "timeDelta");

            // Persists through DR_APP.prefs, so the values written above reach storage right away.
            DR_APP.prefs.Save();
        }

        #endregion
    }
}
