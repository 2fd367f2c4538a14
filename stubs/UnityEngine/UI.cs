// Stand-in for Unity's UI (UnityEngine.UI): the state of texts, images, buttons and sliders.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Slider : Behaviour
	{
		/// <summary>
		/// Unlike Unity's Slider, value is not clamped to a range here.
		/// </summary>
		public float value;
	}

	public class Canvas : Behaviour
	{
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) => listeners.Add(call);
			public void Invoke() => listeners.ForEach(l => l());
		}

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}
}
