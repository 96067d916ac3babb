// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour, Transform and RectTransform: the parts of a
// GameObject, the scripts that the engine sends its messages to, and the position tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject
		{
			get { return this.owner; }
		}

		public Transform transform
		{
			get { return this.owner.transform; }
		}

		public override string name
		{
			get { return this.owner.name; }
			set { this.owner.name = value; }
		}

		public T GetComponent<T>()
		{
			return this.owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return this.owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return this.owner.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return this.isEnabled; }
			set
			{
				this.isEnabled = value;
				Engine.Refresh(this.owner);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return this.isEnabled && !this.destroyed && this.owner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal bool enableSent;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return this.parentTransform; }
			set { this.SetParent(value); }
		}

		public Transform root
		{
			get { return ReferenceEquals(this.parentTransform, null) ? this : this.parentTransform.root; }
		}

		public Vector3 position
		{
			// World position is the parent's world position plus localPosition, leaving out the
			// parents' rotation and scale, which Unity applies.
			get { return ReferenceEquals(this.parentTransform, null) ? this.localPosition : this.parentTransform.position + this.localPosition; }
			set { this.localPosition = ReferenceEquals(this.parentTransform, null) ? value : value - this.parentTransform.position; }
		}

		public Quaternion rotation
		{
			// Returns the local rotation as it is, not combined with the parents' rotations as in
			// Unity.
			get { return this.localRotation; }
			set { this.localRotation = value; }
		}

		public void SetParent(Transform newParent)
		{
			this.SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = this.position;
			if (ReferenceEquals(this.parentTransform, null))
			{
				Engine.RemoveRoot(this.gameObject);
			}
			else
			{
				this.parentTransform.children.Remove(this);
			}
			this.parentTransform = newParent;
			if (ReferenceEquals(newParent, null))
			{
				Engine.AddRoot(this.gameObject);
			}
			else
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				this.position = worldPosition;
			}
			Engine.Refresh(this.gameObject);
		}

		public Transform FindChild(string childName)
		{
			foreach (Transform child in this.children)
			{
				// Only direct children are matched, by their whole name; a name with '/' is not
				// followed as a path, as Unity does.
				if (child.name == childName)
				{
					return child;
				}
			}
			return null;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Vector3 angles = this.localRotation.eulerAngles;
			this.localRotation = Quaternion.Euler(new Vector3(angles.x + xAngle, angles.y + yAngle, angles.z + zAngle));
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin;
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal object waitingFor;
		internal int yieldFrame;
		internal float yieldTime;
		internal bool done;
	}
}
