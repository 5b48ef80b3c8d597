// Stands in for the Unity player itself: scenes, the frame loop, script messages, coroutines, Instantiate/Destroy, assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<Object>> s_Factories = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly List<string> s_Errors = new List<string>();
		internal static readonly List<GameObject> s_Live = new List<GameObject>();
		static readonly List<GameObject> s_Assets = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Pending = new List<MonoBehaviour>();
		static readonly List<Object> s_ToDestroy = new List<Object>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Coroutine> s_Invokes = new List<Coroutine>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static int s_AssetDepth;
		static int s_DeferDepth;
		static bool s_InFrame, s_EndOfFrame;
		static string s_Scene, s_LevelToLoad;
		static AsyncOperation s_LevelOperation;
		static string[] s_ResourceFolders;

		// All live GameObjects (not prefabs or other assets), in the order they were made.
		public static List<GameObject> Objects { get { return s_Live; } }

		// The messages of the exceptions that scripts threw (each also written to standard error).
		public static List<string> Errors { get { return s_Errors; } }

		// The name of the scene loaded last.
		public static string Scene { get { return s_Scene; } }

		// Set by Application.Quit: the player ends.
		public static bool HasQuit { get; internal set; }

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		public static void RegisterResource(string path, Func<Object> factory)
		{
			s_Factories[path] = factory;
			foreach (string key in new List<string>(s_Loaded.Keys))
				if (key == path || key.StartsWith(path + "|"))
					s_Loaded.Remove(key);
		}

		// Builds a hierarchy as an asset: not live, no messages, found by nothing; Instantiate makes live copies.
		public static GameObject MakePrefab(Func<GameObject> build)
		{
			s_AssetDepth++;
			try { return build(); }
			finally { s_AssetDepth--; }
		}

		// Drops every live object, then runs the scene's build; Awake/OnEnable of what it made follow when it returns.
		public static void LoadScene(string name)
		{
			Action build;
			if (!s_Scenes.TryGetValue(name, out build))
				throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject go in s_Live.ToArray())
				if (go.transform.m_Parent == null)
					DestroyNow(go);
			s_Live.Clear();
			s_ToDestroy.Clear();
			s_Scene = name;
			s_DeferDepth++;
			try { build(); }
			finally { EndDefer(); }
		}

		public static void Frame(float deltaTime)
		{
			s_InFrame = true;
			Time.Advance(deltaTime);
			Input.BeginFrame();
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_OnEnabled && !b.m_Started && !b.m_Destroyed)
				{
					b.m_Started = true;
					IEnumerator routine = Send(b, "Start") as IEnumerator;
					if (routine != null)
						StartCoroutine(b, routine);
				}
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_OnEnabled && b.m_Started && !b.m_Destroyed)
					Send(b, "Update");
			RunCoroutines(false);
			foreach (Coroutine c in s_Invokes.ToArray())
				if (!c.m_Dead && Time.frameCount >= c.m_Frame && Time.s_Time >= c.m_Until - 1E-06)
				{
					c.m_Dead = true;
					if (!c.m_Owner.m_Destroyed && !Call(c.m_Owner, (string)c.m_Wait, null))
						Debug.LogError("Trying to Invoke method: " + c.m_Owner.GetType().Name + "." + c.m_Wait + " couldn't be called.");
				}
			s_Invokes.RemoveAll(c => c.m_Dead);
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_OnEnabled && b.m_Started && !b.m_Destroyed)
					Send(b, "LateUpdate");
			s_EndOfFrame = true;
			RunCoroutines(true);
			s_EndOfFrame = false;
			while (s_ToDestroy.Count > 0)
			{
				Object[] doomed = s_ToDestroy.ToArray();
				s_ToDestroy.Clear();
				foreach (Object o in doomed)
					DestroyNow(o);
			}
			if (s_LevelToLoad != null)
			{
				string level = s_LevelToLoad;
				AsyncOperation op = s_LevelOperation;
				s_LevelToLoad = null;
				s_LevelOperation = null;
				LoadScene(level);
				if (op != null)
				{
					op.progress = 1f;
					op.isDone = true;
				}
			}
			s_Coroutines.RemoveAll(c => c.m_Dead);
			Input.EndFrame();
			s_InFrame = false;
		}

		// For tests: drop all objects, scenes and resources; Time to 0; PlayerPrefs read again from their file.
		public static void Reset()
		{
			foreach (GameObject go in s_Live.ToArray())
				DestroyNow(go);
			foreach (GameObject go in s_Assets)
				go.m_Destroyed = true;
			s_Live.Clear();
			s_Assets.Clear();
			s_Scenes.Clear();
			s_Factories.Clear();
			s_Loaded.Clear();
			s_Errors.Clear();
			s_Pending.Clear();
			s_ToDestroy.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_AssetDepth = s_DeferDepth = 0;
			s_Scene = s_LevelToLoad = null;
			s_LevelOperation = null;
			HasQuit = false;
			Time.Reset();
			Input.Reset();
			Random.Reset();
			PlayerPrefs.Reset();
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Console.Error.WriteLine(e.ToString());
			s_Errors.Add(e.GetType().Name + ": " + e.Message);
		}

		internal static AsyncOperation LoadLevel(string name, bool async)
		{
			AsyncOperation op = new AsyncOperation();
			if (!s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			if (!async && !s_InFrame)
			{
				LoadScene(name);
				op.progress = 1f;
				op.isDone = true;
				return op;
			}
			s_LevelToLoad = name;
			s_LevelOperation = op;
			return op;
		}

		// ---- objects and their scripts ----

		internal static void Register(GameObject go)
		{
			if (go.m_Asset)
				s_Assets.Add(go);
			else
				s_Live.Add(go);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Live)
				foreach (Component c in go.m_Components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void Added(MonoBehaviour b)
		{
			if (b.gameObject.m_Asset)
				return;
			if (s_DeferDepth > 0)
			{
				b.m_Pending = true;
				s_Pending.Add(b);
			}
			else
				Awaken(b);
		}

		static void EndDefer()
		{
			if (--s_DeferDepth > 0)
				return;
			while (s_Pending.Count > 0)
			{
				MonoBehaviour[] list = s_Pending.ToArray();
				s_Pending.Clear();
				foreach (MonoBehaviour b in list)
					b.m_Pending = false;
				foreach (MonoBehaviour b in list)
					Awaken(b);
			}
		}

		// Awake once the object is active (as Unity, not before), then OnEnable if enabled.
		static void Awaken(MonoBehaviour b)
		{
			if (b.m_Awoken || b.m_Pending || b.m_Destroyed || b.gameObject.m_Asset || !b.gameObject.activeInHierarchy)
				return;
			b.m_Awoken = true;
			Send(b, "Awake");
			Refresh(b);
		}

		// Sends OnEnable/OnDisable when the behaviour's enabled-and-active state has changed.
		internal static void Refresh(MonoBehaviour b)
		{
			bool on = b.m_Awoken && !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy;
			if (on == b.m_OnEnabled)
				return;
			b.m_OnEnabled = on;
			Send(b, on ? "OnEnable" : "OnDisable");
		}

		// After a change of active state or parent: wake, enable or disable what is below; deactivation stops coroutines.
		internal static void HierarchyChanged(Transform t)
		{
			GameObject go = t.gameObject;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null)
					continue;
				if (active)
					Awaken(b);
				else
					StopCoroutines(b);
				Refresh(b);
			}
			foreach (Transform child in t.m_Children.ToArray())
				HierarchyChanged(child);
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null && go.m_Asset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (!s_ToDestroy.Contains(obj))
				s_ToDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				// A Transform is silently left in place, where Unity logs an error that a
				// Transform component can't be destroyed and the game object should be destroyed
				// instead.
				if (c is Transform)
					return;
				if (c != null)
				{
					Retire(c);
					c.gameObject.m_Components.Remove(c);
				}
				obj.m_Destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go.m_Components.ToArray())
				Retire(c);
			foreach (Component c in go.m_Components)
				c.m_Destroyed = true;
			go.m_Destroyed = true;
			if (go.transform.m_Parent != null)
				go.transform.m_Parent.m_Children.Remove(go.transform);
			s_Live.Remove(go);
		}

		static void Retire(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				StopCoroutines(b);
				if (b.m_OnEnabled)
				{
					b.m_OnEnabled = false;
					Send(b, "OnDisable");
				}
				if (b.m_Awoken)
					Send(b, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		internal static Object FindLive(Type type)
		{
			foreach (GameObject go in s_Live)
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					return go;
				Component c = go.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		internal static Object[] FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			List<GameObject> all = new List<GameObject>(s_Live);
			all.AddRange(s_Assets);
			foreach (GameObject go in all)
			{
				if (go.m_Destroyed)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			foreach (Object o in s_Loaded.Values)
				if (!(o is GameObject) && !(o is Component) && type.IsInstanceOfType(o))
					found.Add(o);
			return found.ToArray();
		}

		// ---- messages by reflection (private or public, as Unity) ----

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			if (!s_Methods.TryGetValue(type, out methods))
				s_Methods[type] = methods = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (methods.TryGetValue(name, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
			methods[name] = found;
			return found;
		}

		// A magic method with no parameters; what it returned.
		static object Send(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null || m.GetParameters().Length != 0)
				return null;
			try { return m.Invoke(b, null); }
			catch (Exception e) { LogException(e); return null; }
		}

		// SendMessage to one behaviour: a method with one parameter gets the value. False if it has no such method.
		internal static bool Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null)
				return false;
			try { m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { value } : null); }
			catch (Exception e) { LogException(e); }
			return true;
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)owner)
					c.m_Dead = true;
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Wait = methodName;
			c.m_Frame = Time.frameCount + 1;
			c.m_Until = Time.s_Time + time;
			s_Invokes.Add(c);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (Ready(c, endOfFrame))
					Step(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.m_Dead)
				return false;
			if (c.m_Wait is WaitForEndOfFrame)
				return endOfFrame && Time.frameCount >= c.m_Frame;
			if (endOfFrame || Time.frameCount < c.m_Frame)
				return false;
			if (c.m_Wait is WaitForSeconds)
				return Time.s_Time >= c.m_Until - 1E-06;
			if (c.m_Wait is Coroutine)
				return ((Coroutine)c.m_Wait).m_Done;
			if (c.m_Wait is AsyncOperation)
				return ((AsyncOperation)c.m_Wait).isDone;
			if (c.m_Wait is WWW)
				return ((WWW)c.m_Wait).isDone;
			return true;
		}

		static void Step(Coroutine c)
		{
			if (c.m_Dead)
				return;
			if (c.m_Owner.m_Destroyed)
			{
				c.m_Dead = true;
				return;
			}
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e)
			{
				c.m_Dead = true;
				LogException(e);
				return;
			}
			if (c.m_Dead)
				return;
			if (!more)
			{
				c.m_Dead = c.m_Done = true;
				foreach (Coroutine waiter in c.m_Waiters.ToArray())
					if (waiter.m_Wait == (object)c)
						Step(waiter);
				return;
			}
			object wait = c.m_Routine.Current;
			c.m_Wait = wait;
			c.m_Frame = Time.frameCount + (wait is WaitForEndOfFrame && s_InFrame && !s_EndOfFrame ? 0 : 1);
			if (wait is WaitForSeconds)
				c.m_Until = Time.s_Time + ((WaitForSeconds)wait).m_Seconds;
			if (wait is Coroutine)
				((Coroutine)wait).m_Waiters.Add(c);
		}

		// ---- Instantiate: a deep copy whose references inside the copied hierarchy point into the copy ----

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				// Makes a memberwise copy, so the copy's reference fields share the original's
				// objects, where Unity copies a non-scene object through its serialized fields.
				Object copy = original.ShallowCopy();
				copy.m_Name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			s_DeferDepth++;
			try
			{
				root = CloneTree(source, null, map);
				root.m_Name = source.name + "(Clone)";
				root.transform.m_LocalPosition = place ? position : source.transform.position;
				root.transform.m_LocalRotation = place ? rotation : source.transform.rotation;
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map, 0);
			}
			finally { EndDefer(); }
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.layer = source.layer;
			Transform t = go.transform, st = source.transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			map[source] = go;
			map[st] = t;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour)
					((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_Children)
				CloneTree(child.gameObject, t, map);
			return go;
		}

		// Unity's serialisation rule: public or [SerializeField] fields, not static, readonly or [NonSerialized].
		static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Copyable(f.FieldType))
						continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
				}
		}

		static bool Copyable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsArray)
				return type.GetArrayRank() == 1 && Copyable(type.GetElementType());
			// Nested lists and arrays, such as List<List<int>> or int[][], pass these checks and
			// are copied, though Unity does not serialize a list or array whose elements are lists
			// or arrays.
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Copyable(type.GetGenericArguments()[0]);
			if (type.IsAbstract || type.IsGenericType || type.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(type))
				return false;
			return type.Assembly == typeof(Object).Assembly || type.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			// A null reference stays null here, where Unity's serializer turns a null field of a
			// serializable class type into a new default instance.
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (depth >= 7)
				return null;
			// The copy takes the value's runtime type, where Unity's serializer uses the field's
			// declared type, so an instance of a derived class would lose its subclass there.
			Type type = value.GetType();
			object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, instance, map, depth + 1);
			return instance;
		}

		// ---- Resources.Load ----

		internal static Object LoadResource(string path, Type type)
		{
			Object loaded;
			string key = path + "|" + type.FullName;
			if (s_Loaded.TryGetValue(key, out loaded))
				return loaded;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindDataFile(path);
				if (file != null)
					return s_Loaded[key] = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
			}
			Func<Object> factory;
			if (s_Factories.TryGetValue(path, out factory))
			{
				if (!s_Loaded.TryGetValue(path, out loaded))
				{
					s_AssetDepth++;
					try { loaded = factory(); }
					finally { s_AssetDepth--; }
					s_Loaded[path] = loaded;
				}
				if (type.IsInstanceOfType(loaded))
					return loaded;
				if (loaded is GameObject && typeof(Component).IsAssignableFrom(type) && ((GameObject)loaded).GetComponent(type) != null)
					return ((GameObject)loaded).GetComponent(type);
			}
			// With no data file and no factory that fits, a new empty asset named after the path
			// is made and cached, where Unity's Resources.Load gives null for a missing resource.
			s_AssetDepth++;
			try
			{
				if (type == typeof(Object) || type == typeof(GameObject))
					loaded = new GameObject(path);
				else if (typeof(Component).IsAssignableFrom(type))
					loaded = type == typeof(Transform) ? (Object)new GameObject(path).transform : new GameObject(path).AddComponent(type);
				else
				{
					loaded = (Object)Activator.CreateInstance(type, true);
					loaded.name = path;
				}
			}
			finally { s_AssetDepth--; }
			return s_Loaded[key] = loaded;
		}

		// A file beside the program under a folder named Resources, the path given without its extension.
		static string FindDataFile(string path)
		{
			if (s_ResourceFolders == null)
				s_ResourceFolders = Directory.GetDirectories(AppContext.BaseDirectory, "Resources", SearchOption.AllDirectories);
			foreach (string folder in s_ResourceFolders)
			{
				string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
				if (!Directory.Exists(dir))
					continue;
				// Any extension but .cs and .meta is read as text, and the first match is taken;
				// Unity makes TextAssets only from text-type files such as .txt, .bytes or .xml.
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
					if (!file.EndsWith(".cs") && !file.EndsWith(".meta"))
						return file;
			}
			return null;
		}
	}
}
