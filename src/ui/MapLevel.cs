using UnityEngine;
using System;

namespace ui
{
	/// <summary>
	/// A level on the map: its style image with an optional state icon, place icon and countdown,
	/// all placed inside the level's rect. A tap fires its event and plays its sound.
	/// </summary>
	public class MapLevel : Control
	{
		public class InspectorParams
		{
			public DRStyle_Image				style;
			public InspectorPos					pos = new InspectorPos();
			public Image.InspectorParams2		icon;
			public Image.InspectorParams2		multiplayerIcon;
			public TimeControl.InspectorParams	timer;
			public AudioClip					sound;
		}

		public MapLevel(InspectorParams p, Event e, Rect parent)
		{
			m_style = p.style;
			m_sound = p.sound;
			m_event = e;
			rect = Place(p.pos, p.style, parent);
			order = p.pos._Order;

			if(p.icon != null)
				m_icon = new Image(p.icon, rect);
			if(p.multiplayerIcon != null)
				m_multiplayerIcon = new Image(p.multiplayerIcon, rect);
			if(p.timer != null)
				m_timer = new TimeControl(p.timer, rect);
		}

		/// <summary>
		/// Shows a countdown; levels without timer params show none.
		/// </summary>
		public void SetTimer(TimeSpan time)
		{
			if(m_timer != null)
			{
				m_timer.SetTime(time);
				m_timerOn = true;
			}
		}

		public void ManualUpdate()
		{
			if(m_timerOn)
				m_timer.ManualUpdate();
		}

		public override bool touchable
		{
			get { return true; }
		}

		public override void Draw(Renderer2D renderer)
		{
			DrawStyle(renderer, m_style, rect);
			// Children share the level's order and are drawn after it.
			if(m_icon != null && m_icon.texture)
				renderer.DrawTexture(m_icon.rect, m_icon.texture, m_icon.uv, order);
			if(m_multiplayerIcon != null && m_multiplayerIcon.texture)
				renderer.DrawTexture(m_multiplayerIcon.rect, m_multiplayerIcon.texture, m_multiplayerIcon.uv, order);
			if(m_timerOn)
			{
				m_timer.order = order;
				m_timer.Draw(renderer);
			}
		}

		protected override void OnTap()
		{
			if(m_sound)
				UI.PlaySound(m_sound);
			Fire(m_event);
		}

		private DRStyle_Image	m_style;
		private AudioClip		m_sound;
		private Event			m_event;
		private Image			m_icon;
		private Image			m_multiplayerIcon;
		private TimeControl		m_timer;
		private bool			m_timerOn;
	}
}
