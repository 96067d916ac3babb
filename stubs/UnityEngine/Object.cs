// Stand-in for UnityEngine.Object: the base of all that the engine keeps, with Unity's null rule (a destroyed
// object equals null and is false as a bool) and the statics that create, find and destroy objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		private string objectName = string.Empty;

		public virtual string name
		{
			get { return this.objectName; }
			set { this.objectName = value; }
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Engine.Clone(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Clone(original, position, rotation);
		}

		/// <summary>
		/// Destroys a GameObject (the only kind the scripts destroy) at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.Destroy((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObj = target as GameObject ?? ((Component)target).gameObject;
			gameObj.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject gameObj in Engine.ActiveObjects())
			{
				if (gameObj is T)
				{
					found.Add((T)(Object)gameObj);
				}
				foreach (Component component in gameObj.components)
				{
					if (component is T)
					{
						found.Add((T)(Object)component);
					}
				}
			}
			return found.ToArray();
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = IsNull(a);
			bool bIsNull = IsNull(b);
			if (aIsNull || bIsNull)
			{
				return aIsNull && bIsNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return this.name;
		}

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.destroyed;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
