// Stand-in for UnityEngine.GameObject: a named, tagged node of the scene tree that holds components and an
// active state. Every object's transform is a RectTransform, so UI and 3D objects are one kind here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool isPrefab;
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] internal bool active = true;
		[NonSerialized] private readonly Transform ownTransform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			this.ownTransform = new RectTransform();
			this.Attach(this.ownTransform);
			Engine.AddRoot(this);
		}

		public Transform transform
		{
			get { return this.ownTransform; }
		}

		public bool activeSelf
		{
			get { return this.active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = this.ownTransform.parentTransform;
				if (ReferenceEquals(parent, null))
				{
					return this.active && !this.isPrefab;
				}
				return this.active && parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			this.active = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			this.Attach(component);
			Engine.Refresh(this);
			return component;
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			this.components.Add(component);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in this.components)
			{
				if (component is T && !component.destroyed)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = this.GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			this.CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		private void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!this.active && !includeInactive)
			{
				return;
			}
			foreach (Component component in this.components)
			{
				if (component is T && !component.destroyed)
				{
					found.Add((T)(object)component);
				}
			}
			foreach (Transform child in this.ownTransform.children)
			{
				child.gameObject.CollectInChildren(found, includeInactive);
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject gameObj in Engine.ActiveObjects())
			{
				// Compares the whole name; a name with '/' is not followed as a path through the
				// tree, as Unity's Find does.
				if (gameObj.name == name)
				{
					return gameObj;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject gameObj in Engine.ActiveObjects())
			{
				if (gameObj.tag == tag)
				{
					return gameObj;
				}
			}
			return null;
		}
	}
}
