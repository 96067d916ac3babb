// Stand-in for the engine's built-in components and assets that the scripts use: renderers and materials,
// colliders (what a tap needs), the Animator's parameters, audio, the camera and canvas, sprites and text assets.
// Nothing is drawn or heard: each keeps the state the scripts set, for the game and its tests to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		private Material[] materialArray = new Material[0];

		public Material material
		{
			// Gives the first material itself, whereas Unity's getter gives the renderer its own
			// copy of the material on first use.
			get { return this.materialArray.Length > 0 ? this.materialArray[0] : null; }
			set { this.materialArray = new Material[] { value }; }
		}

		public Material[] materials
		{
			get { return this.materialArray; }
			set { this.materialArray = value; }
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public sealed class Material : Object
	{
		public Color color = Color.white;

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color")
			{
				this.color = value;
			}
		}
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds bounds;
	}

	public sealed class BoxCollider : Collider
	{
	}

	public sealed class CapsuleCollider : Collider
	{
	}

	public sealed class Animator : Behaviour
	{
		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetInteger(string name, int value)
		{
			this.parameters[name] = value;
		}

		public int GetInteger(string name)
		{
			object value;
			return this.parameters.TryGetValue(name, out value) ? (int)value : 0;
		}

		public void SetBool(string name, bool value)
		{
			this.parameters[name] = value;
		}
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float time;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			this.time = 0;
			// isPlaying stays true and time stays 0, since nothing advances playback; in Unity
			// both change as the clip plays and ends.
			this.isPlaying = true;
		}
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
				return cameraObject != null ? cameraObject.GetComponent<Camera>() : null;
			}
		}
	}

	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Component
	{
		public bool blocksRaycasts = true;
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.name = texture.name;
			return sprite;
		}
	}

	public sealed class Texture2D : Object
	{
		public readonly int width;
		public readonly int height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
