using UnityEngine;
using ui;

public class FPS : MonoBehaviour
{
	public float updateInterval = 0.5F;

	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private float fps;
	
	public Number.InspectorParams _Digits;
	
	private Renderer2D	m_renderer;
	private Number 		m_digits;

	void Awake()
	{
		m_renderer = new Renderer2D("@fps", Renderer2D.RenderLayer.Layer3);
		m_digits = new Number(_Digits, UI.screenRect, m_renderer);
	}

	void Start()
	{
    	timeleft = updateInterval;
	}

	void Update()
	{
		if(m_digits == null) {
			return;
		}
		
		timeleft -= Time.unscaledDeltaTime;
		// Sums per-frame rates scaled by timeScale. E.g. 25 frames of 0.02 s at timeScale 1 add
		// 1250, which averages to 50. Slow motion lowers the reading, and a paused game reads 0.
		accum += Time.timeScale/Time.unscaledDeltaTime;
		++frames;

		// Interval ended - update digits and start new interval
		if( timeleft <= 0.0 )
		{
			fps = accum/frames;
			m_digits.Value = (int)Mathf.Floor(fps);
			m_renderer.ManualUpdate();
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
