// Stand-in for the Unity engine: the player loop, scene loading and the surface the Host drives it by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs frames as Unity's player loop does (Start, FixedUpdate, physics, Update, coroutines,
	/// OnGUI, then destruction and scene loading), and takes the Host's scene builders and input.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLevel;
		internal static int frameCount;

		/// <summary>Where logs, sounds played and the engine's messages are printed.</summary>
		public static TextWriter Out = Console.Out;

		/// <summary>The name of the scene loaded last.</summary>
		public static string SceneName { get; private set; }

		/// <summary>Set once Application.Quit is called.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>A builder makes the objects that the engine would load from the scene file.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Makes a prefab of an inactive object: out of the scene, copied by Instantiate.</summary>
		public static void MakePrefab(GameObject go)
		{
			go.activeSelf = false;
			go.asset = true;
		}

		/// <summary>The objects of the loaded scene, children included, without the kept ones and prefabs.</summary>
		public static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				GameObject root = Root(go);
				if (!root.kept && !root.asset)
					list.Add(go);
			}
			return list;
		}

		/// <summary>Drops every object, the kept ones too, and sets time, input and physics back.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				Remove(go);
			destroyQueue.Clear();
			coroutines.Clear();
			pendingLevel = null;
			SceneName = null;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			GUI.Reset();
		}

		/// <summary>Unloads the scene, all but the kept objects, and builds the named one now.</summary>
		public static void Load(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!Root(go).kept)
					Remove(go);
			SceneName = name;
			build();
		}

		public static void Frame()
		{
			frameCount++;
			Time.Advance();
			RunStarts();
			if (Time.timeScale > 0)
			{
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			RunStarts();
			Broadcast("Update");
			RunCoroutines();
			GUI.BeginPass();
			Broadcast("OnGUI");
			GUI.EndPass();
			Input.EndFrame();
			foreach (Object o in destroyQueue.ToArray())
			{
				if (o is GameObject)
					Remove((GameObject)o);
				else if (o is Component)
				{
					o.destroyed = true;
					((Component)o).gameObject.components.Remove((Component)o);
				}
			}
			destroyQueue.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		/// <summary>Runs frames for the given seconds of unscaled time, or until the game quits.</summary>
		public static void Wait(float seconds)
		{
			for (int i = Mathf.CeilToInt(seconds / Time.Step - 0.001f); i > 0 && !QuitRequested; i--)
				Frame();
		}

		public static void MouseDown(float x, float y) { Input.Set(x, y, true, false); }
		public static void MouseMove(float x, float y) { Input.Set(x, y, false, false); }
		public static void MouseUp(float x, float y) { Input.Set(x, y, false, true); }
		public static void KeyDown(KeyCode key) { Input.keyDown = key; }

		/// <summary>The next GUI pass presses the first button of that text (or style name, where it has no text).</summary>
		public static void Press(string label) { GUI.pressLabel = label; }

		/// <summary>The controls that the last GUI pass drew.</summary>
		public static List<GUI.Record> Drawn { get { return GUI.drawn; } }

		internal static GameObject Root(GameObject go)
		{
			while ((object)go.transform.parent != null)
				go = go.transform.parent.gameObject;
			return go;
		}

		private static void Remove(GameObject go)
		{
			foreach (Transform child in go.transform)
				Remove(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			if ((object)go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		/// <summary>Awake for each component of an active object (and its active children) that has not had it.</summary>
		internal static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy || Root(go).asset)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken)
					continue;
				c.awoken = true;
				Call(c, "Awake");
			}
			foreach (Transform child in go.transform)
				Wake(child.gameObject);
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy && !go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && c.awoken && ((MonoBehaviour)c).enabled)
							list.Add((MonoBehaviour)c);
			return list;
		}

		private static void RunStarts()
		{
			for (bool more = true; more; )
			{
				more = false;
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.started)
						continue;
					b.started = more = true;
					Call(b, "Start");
				}
			}
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					GUI.caller = b;
					Call(b, message);
				}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message on a component, private too; an exception is logged as Unity does.</summary>
		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), name) : null;
			if (m == null)
				return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			return true;
		}

		private static void LogException(Exception e)
		{
			string[] trace = (e.StackTrace ?? string.Empty).Split('\n');
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + trace[0].Trim());
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		private static void Step(Coroutine c)
		{
			c.lastFrame = frameCount;
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				LogException(e);
				c.done = true;
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
		}

		/// <summary>A coroutine resumes once a frame after it yielded, and after its seconds of scaled time.</summary>
		private static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
				else if (c.lastFrame != frameCount && Time.time + 0.0001f >= c.resumeTime)
					Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>
		/// Copies an object, its children and the fields that Unity serializes; the copy is made
		/// inactive so that nothing wakes before its fields are set.
		/// </summary>
		internal static GameObject Copy(GameObject source)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelf = false;
			copy.tag = source.tag;
			copy.layer = source.layer;
			Transform from = source.transform, to = copy.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.localEulerAngles = from.localEulerAngles;
			to.rotation = from.rotation;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component clone;
				if (c is MonoBehaviour)
				{
					clone = (Component)Activator.CreateInstance(c.GetType(), true);
					foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
						if (!f.IsInitOnly && Serialized(f.FieldType))
							f.SetValue(clone, CopyValue(f.GetValue(c)));
				}
				else
				{
					clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
					clone.awoken = clone.started = false;
					clone.id = Object.NextId();
					if (clone is Renderer)
						((Renderer)clone).ownMaterial = false;
				}
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in from)
			{
				GameObject childCopy = Copy(child.gameObject);
				childCopy.transform.parent = to;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.activeSelf = child.gameObject.activeSelf;
			}
			return copy;
		}

		private static bool Serialized(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serialized(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine");
		}

		private static object CopyValue(object value)
		{
			if (value is Array)
				return ((Array)value).Clone();
			if (value is IList)
				return Activator.CreateInstance(value.GetType(), value);
			return value;
		}
	}
}
