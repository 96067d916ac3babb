// Stand-in for the Unity player itself, and the host's side of it (this class is not Unity API): it keeps the
// one scene tree, sends the scripts their messages (Awake, OnEnable, Start, FixedUpdate, Update, OnMouseDown
// and OnApplicationPause) as Unity does, runs coroutines, clones and destroys objects, and builds the scenes that
// the host registers. The host runs frames, taps objects, presses buttons and keys, sends the application to the
// background, and resets the world between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		private const float FrameTime = 1.0f / 30.0f;

		private static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<GameObject> destroyQueue = new List<GameObject>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		private static bool building;
		private static string pendingScene;
		private static AsyncOperation pendingOperation;

		internal static int frameCount;
		internal static KeyCode pressedKey = KeyCode.None;
		/// <summary>
		/// Seeded with 1, so each run and each Reset gives the same numbers, unlike Unity, whose
		/// sequence is not fixed between runs.
		/// </summary>
		internal static System.Random random = new System.Random(1);

		public static string SceneName { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static string OpenedURL { get; internal set; }

		public static void Reset()
		{
			foreach (GameObject gameObj in roots.ToArray())
			{
				DestroyNow(gameObj);
			}
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			pendingScene = null;
			SceneName = null;
			frameCount = 0;
			Time.time = 0;
			pressedKey = KeyCode.None;
			random = new System.Random(1);
			QuitRequested = false;
			OpenedURL = null;
			PlayerPrefs.values.Clear();
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Ends the current scene (all but the objects kept on load) and builds the named one.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject gameObj in roots.ToArray())
			{
				if (!gameObj.keepOnLoad)
				{
					DestroyNow(gameObj);
				}
			}
			SceneName = name;
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject gameObj in roots.ToArray())
			{
				Refresh(gameObj);
			}
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			pendingScene = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		/// <summary>Keeps a built object out of the scene, as a prefab that Instantiate copies.</summary>
		public static void Prefab(GameObject gameObj)
		{
			gameObj.isPrefab = true;
			RemoveRoot(gameObj);
		}

		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++)
			{
				RunFrame();
			}
		}

		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end)
			{
				RunFrame();
			}
		}

		public static void Tap(GameObject target)
		{
			Collider collider = target.GetComponent<Collider>();
			if (collider != null && collider.enabled && target.activeInHierarchy)
			{
				foreach (Component component in target.components.ToArray())
				{
					SendMessage(component as MonoBehaviour, "OnMouseDown");
				}
			}
		}

		public static void Press(Button button)
		{
			if (button.isActiveAndEnabled && button.interactable)
			{
				button.onClick.Invoke();
			}
		}

		/// <summary>
		/// The application spends the given seconds in the background: OnApplicationPause(true), then (false).
		/// </summary>
		public static void Pause(float seconds)
		{
			SendPause(true);
			Time.time += seconds;
			SendPause(false);
		}

		private static void SendPause(bool paused)
		{
			foreach (GameObject gameObj in ActiveObjects())
			{
				foreach (Component component in gameObj.components.ToArray())
				{
					SendMessage(component as MonoBehaviour, "OnApplicationPause", paused);
				}
			}
		}

		public static void PressKey(KeyCode key)
		{
			pressedKey = key;
			RunFrame();
		}

		private static void RunFrame()
		{
			frameCount++;
			// Every frame lasts exactly 1/30 of a second of game time, however long it really
			// takes, unlike Unity's measured frame times.
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;

			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
				pendingOperation.isDone = true;
			}

			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObj in ActiveObjects())
			{
				foreach (Component component in gameObj.components)
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && behaviour.awoken)
					{
						behaviours.Add(behaviour);
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && behaviour.isActiveAndEnabled)
				{
					behaviour.started = true;
					SendMessage(behaviour, "Start");
				}
			}
			// FixedUpdate is sent once per frame, just before Update, unlike Unity, which runs it
			// zero or more times per frame on its own fixed step.
			foreach (string message in new[] { "FixedUpdate", "Update" })
			{
				foreach (MonoBehaviour behaviour in behaviours)
				{
					if (behaviour.started && behaviour.isActiveAndEnabled)
					{
						SendMessage(behaviour, message);
					}
				}
			}

			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.owner.gameObject.activeInHierarchy || coroutine.owner.destroyed)
				{
					coroutine.done = true;
				}
				else if (IsReady(coroutine))
				{
					Step(coroutine);
				}
			}
			coroutines.RemoveAll(c => c.done);

			pressedKey = KeyCode.None;
			foreach (GameObject gameObj in destroyQueue.ToArray())
			{
				DestroyNow(gameObj);
			}
			destroyQueue.Clear();
		}

		internal static void AddRoot(GameObject gameObj)
		{
			if (!roots.Contains(gameObj))
			{
				roots.Add(gameObj);
			}
		}

		internal static void RemoveRoot(GameObject gameObj)
		{
			roots.Remove(gameObj);
		}

		internal static List<GameObject> SceneRoots()
		{
			return roots.FindAll(root => !root.keepOnLoad);
		}

		internal static List<GameObject> ActiveObjects()
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject root in roots)
			{
				CollectActive(root, found);
			}
			return found;
		}

		private static void CollectActive(GameObject gameObj, List<GameObject> found)
		{
			if (gameObj.active && !gameObj.destroyed)
			{
				found.Add(gameObj);
				foreach (Transform child in gameObj.transform.children)
				{
					CollectActive(child.gameObject, found);
				}
			}
		}

		/// <summary>Sends Awake and OnEnable to the scripts of a tree that have become active, as Unity does.</summary>
		internal static void Refresh(GameObject gameObj)
		{
			if (building || gameObj.destroyed)
			{
				return;
			}
			foreach (Component component in gameObj.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour == null)
				{
					continue;
				}
				if (!behaviour.awoken && gameObj.activeInHierarchy)
				{
					behaviour.awoken = true;
					SendMessage(behaviour, "Awake");
				}
				bool shouldBeEnabled = behaviour.isActiveAndEnabled;
				if (shouldBeEnabled && !behaviour.enableSent)
				{
					behaviour.enableSent = true;
					SendMessage(behaviour, "OnEnable");
				}
				else if (!shouldBeEnabled)
				{
					// Only the flag is cleared; no OnDisable is sent when a script or its object
					// turns off, as Unity would send.
					behaviour.enableSent = false;
				}
			}
			foreach (Transform child in gameObj.transform.children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		private static void SendMessage(MonoBehaviour behaviour, string message, params object[] arguments)
		{
			if (behaviour == null)
			{
				return;
			}
			string key = behaviour.GetType().FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method))
			{
				Type[] parameterTypes = Array.ConvertAll(arguments, argument => argument.GetType());
				for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameterTypes, null);
				}
				messages[key] = method;
			}
			if (method == null)
			{
				return;
			}
			object result;
			try
			{
				result = method.Invoke(behaviour, arguments);
			}
			catch (TargetInvocationException exception)
			{
				// The script's exception goes on up to whoever ran the frame and stops the rest of
				// it, whereas Unity logs such an exception and goes on with the other scripts.
				ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
				throw;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(behaviour, routine);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.owner = owner;
			coroutine.routines.Push(routine);
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		private static bool IsReady(Coroutine coroutine)
		{
			if (coroutine.done || frameCount <= coroutine.yieldFrame)
			{
				return false;
			}
			object waitingFor = coroutine.waitingFor;
			if (waitingFor is WaitForSeconds)
			{
				return Time.time >= coroutine.yieldTime + ((WaitForSeconds)waitingFor).seconds;
			}
			if (waitingFor is AsyncOperation)
			{
				return ((AsyncOperation)waitingFor).isDone;
			}
			return true;
		}

		private static void Step(Coroutine coroutine)
		{
			while (coroutine.routines.Count > 0)
			{
				IEnumerator routine = coroutine.routines.Peek();
				bool moved;
				try
				{
					moved = routine.MoveNext();
				}
				catch
				{
					coroutine.done = true;
					// The coroutine ends and its exception reaches the caller, where Unity would
					// log it and carry on with the frame.
					throw;
				}
				if (!moved)
				{
					coroutine.routines.Pop();
					continue;
				}
				IEnumerator nested = routine.Current as IEnumerator;
				if (nested != null)
				{
					coroutine.routines.Push(nested);
					continue;
				}
				coroutine.waitingFor = routine.Current;
				coroutine.yieldFrame = frameCount;
				coroutine.yieldTime = Time.time;
				return;
			}
			coroutine.done = true;
		}

		internal static void Destroy(GameObject gameObj)
		{
			if (!destroyQueue.Contains(gameObj))
			{
				destroyQueue.Add(gameObj);
			}
		}

		private static void DestroyNow(GameObject gameObj)
		{
			if (gameObj.destroyed)
			{
				return;
			}
			// Marks every object and component in the tree destroyed without sending OnDisable or
			// OnDestroy, both of which Unity sends.
			foreach (GameObject part in Tree(gameObj))
			{
				part.destroyed = true;
				foreach (Component partComponent in part.components)
				{
					partComponent.destroyed = true;
				}
			}
			Transform parent = gameObj.transform.parentTransform;
			if (ReferenceEquals(parent, null))
			{
				roots.Remove(gameObj);
			}
			else
			{
				parent.children.Remove(gameObj.transform);
			}
		}

		private static List<GameObject> Tree(GameObject gameObj)
		{
			List<GameObject> tree = new List<GameObject>();
			tree.Add(gameObj);
			foreach (Transform child in gameObj.transform.children)
			{
				tree.AddRange(Tree(child.gameObject));
			}
			return tree;
		}

		/// <summary>Instantiate: copies a tree with its components' fields, references inside it pointing at the copies.</summary>
		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, copies);
			foreach (KeyValuePair<object, object> pair in copies)
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, copies);
				}
			}
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			Refresh(copy);
			return (T)copies[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> copies)
		{
			bool wasBuilding = building;
			building = true;
			GameObject copy = new GameObject(source.name);
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			building = wasBuilding;
			copy.tag = source.tag;
			copy.active = source.active;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
					copy.Attach(componentCopy);
					copies[component] = componentCopy;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		private static void CopyFields(object source, object copy, Dictionary<object, object> copies)
		{
			for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType)
			{
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A script's non-public fields are skipped, even those Unity would copy
					// because they are marked SerializeField.
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || (!engineType && !field.IsPublic))
					{
						continue;
					}
					field.SetValue(copy, CopyValue(field.GetValue(source), copies));
				}
			}
		}

		internal static object CopyValue(object value, Dictionary<object, object> copies)
		{
			object copy;
			if (value == null)
			{
				return null;
			}
			if (copies.TryGetValue(value, out copy))
			{
				return copy;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(CopyValue(array.GetValue(i), copies), i);
				}
				return arrayCopy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, copies));
				}
				return list;
			}
			Button.ButtonClickedEvent clickEvent = value as Button.ButtonClickedEvent;
			if (clickEvent != null)
			{
				return clickEvent.CopyWith(copies);
			}
			// Any other object is shared by reference between original and copy, whereas Unity
			// gives the copy its own instance of a serializable class.
			return value;
		}
	}
}
