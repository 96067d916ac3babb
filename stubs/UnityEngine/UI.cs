// Stand-in for UnityEngine.UI: the graphics (Image, Text) and controls (Button, InputField) keep what the scripts
// set. A Button's onClick holds the calls that the Unity inspector would wire; Engine.Press runs them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return (RectTransform)this.transform; }
		}

		public bool IsActive()
		{
			return this.isActiveAndEnabled;
		}
	}

	public sealed class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public sealed class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;

		public Image image
		{
			get { return this.GetComponent<Image>(); }
		}
	}

	public sealed class Button : Selectable
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>The button's persistent calls: a method of a target, with at most one argument.</summary>
		public sealed class ButtonClickedEvent
		{
			private readonly List<KeyValuePair<Delegate, object[]>> calls = new List<KeyValuePair<Delegate, object[]>>();

			public void AddListener(Action call)
			{
				this.calls.Add(new KeyValuePair<Delegate, object[]>(call, new object[0]));
			}

			/// <summary>
			/// Unity's UnityEvent has no such overload. It stands for a persistent call set in the
			/// inspector with one argument, which Invoke passes every time it runs.
			/// </summary>
			public void AddListener<T>(Action<T> call, T argument)
			{
				this.calls.Add(new KeyValuePair<Delegate, object[]>(call, new object[] { argument }));
			}

			public void Invoke()
			{
				foreach (KeyValuePair<Delegate, object[]> call in this.calls.ToArray())
				{
					try
					{
						call.Key.DynamicInvoke(call.Value);
					}
					catch (TargetInvocationException exception)
					{
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
					}
				}
			}

			internal ButtonClickedEvent CopyWith(Dictionary<object, object> copies)
			{
				ButtonClickedEvent copy = new ButtonClickedEvent();
				foreach (KeyValuePair<Delegate, object[]> call in this.calls)
				{
					object target = Engine.CopyValue(call.Key.Target, copies);
					Delegate method = call.Key.Method.IsStatic ? call.Key : Delegate.CreateDelegate(call.Key.GetType(), target, call.Key.Method);
					object[] arguments = Array.ConvertAll(call.Value, argument => Engine.CopyValue(argument, copies));
					copy.calls.Add(new KeyValuePair<Delegate, object[]>(method, arguments));
				}
				return copy;
			}
		}
	}

	public sealed class InputField : Selectable
	{
		public string text = string.Empty;
	}
}
