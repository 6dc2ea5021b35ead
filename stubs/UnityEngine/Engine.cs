// Stand-in for the Unity engine's player loop: messages, coroutines, Invoke, Instantiate, Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static bool buildingAsset;
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Behaviour> s_behaviours = new List<Behaviour>();
		internal static Dictionary<int, string> s_sceneNames = new Dictionary<int, string>();
		internal static Dictionary<int, Action> s_sceneBuilders = new Dictionary<int, Action>();
		static Stack<List<Component>> s_deferred = new Stack<List<Component>>();
		static List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static int s_pendingLevel = -1;
		static float s_fixedTime;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		internal static void reset()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.transform.m_parent == null)
				{
					destroyNow(go);
				}
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_sceneNames.Clear();
			s_sceneBuilders.Clear();
			s_deferred.Clear();
			s_destroyQueue.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_pendingLevel = -1;
			s_fixedTime = 0;
			buildingAsset = false;
		}

		internal static List<GameObject> sceneObjects() { return s_objects; }

		internal static void addObject(GameObject go) { s_objects.Add(go); }

		// Finds a message method by name on the type or its bases, public or private.
		internal static MethodInfo findMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(ALL))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
					{
						found = m;
						break;
					}
				}
			}
			s_methods[key] = found;
			return found;
		}

		internal static object call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		internal static object invokeMethod(Component target, string name)
		{
			MethodInfo m = findMethod(target.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Method " + name + " not found on " + target.GetType().Name);
				return null;
			}
			return call(target, m, m.GetParameters().Length == 0 ? null : new object[] { null });
		}

		internal static bool sendMessage(Component target, string name, object value)
		{
			MethodInfo m = findMethod(target.GetType(), name);
			if (m == null)
			{
				return false;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (value != null && !pt.IsInstanceOfType(value) && value is IConvertible && pt.IsPrimitive)
				{
					value = Convert.ChangeType(value, pt);
				}
				args = new object[] { value };
			}
			call(target, m, args);
			return true;
		}

		// Sends a message to every live behaviour of the scene, as Unity does for its global callbacks.
		internal static void broadcast(string name, params object[] args)
		{
			foreach (Behaviour b in s_behaviours.ToArray())
			{
				if (!b.m_destroyed && b.m_gameObject.activeInHierarchy)
				{
					MethodInfo m = findMethod(b.GetType(), name);
					if (m != null && m.GetParameters().Length == args.Length)
					{
						call(b, m, args.Length == 0 ? null : args);
					}
				}
			}
		}

		static void message(Behaviour b, string name)
		{
			MethodInfo m = findMethod(b.GetType(), name);
			if (m != null && m.GetParameters().Length == 0)
			{
				object r = call(b, m, null);
				if (r is IEnumerator && b is MonoBehaviour)
				{
					startCoroutine((MonoBehaviour)b, (IEnumerator)r);
				}
			}
		}

		internal static void beginDefer() { s_deferred.Push(new List<Component>()); }

		internal static void endDefer()
		{
			List<Component> list = s_deferred.Pop();
			for (int i = 0; i < list.Count; i++)
			{
				wake(list[i]);
			}
		}

		internal static void componentAdded(Component c)
		{
			if (c.m_gameObject.m_isAsset)
			{
				return;
			}
			if (c is Behaviour)
			{
				s_behaviours.Add((Behaviour)c);
			}
			if (s_deferred.Count > 0)
			{
				s_deferred.Peek().Add(c);
			}
			else
			{
				wake(c);
			}
		}

		// Awake once the object is active, then OnEnable while enabled.
		static void wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.m_destroyed || !b.m_gameObject.activeInHierarchy)
			{
				return;
			}
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				message(b, "Awake");
			}
			if (b.m_enabled && !b.m_onEnableSent && !b.m_destroyed && b.m_gameObject.activeInHierarchy)
			{
				b.m_onEnableSent = true;
				message(b, "OnEnable");
			}
		}

		static void disable(Behaviour b)
		{
			if (b.m_onEnableSent)
			{
				b.m_onEnableSent = false;
				message(b, "OnDisable");
			}
		}

		internal static void enabledChanged(Behaviour b)
		{
			if (b.m_gameObject.m_isAsset || !b.m_awoken)
			{
				return;
			}
			if (b.m_enabled)
			{
				wake(b);
			}
			else
			{
				disable(b);
			}
		}

		internal static void activeChanged(GameObject go, bool wasActive)
		{
			if (go.m_isAsset || s_deferred.Count > 0 || go.activeInHierarchy == wasActive)
			{
				return;
			}
			if (go.activeInHierarchy)
			{
				foreach (GameObject o in subtree(go))
				{
					foreach (Component c in o.m_components.ToArray())
					{
						wake(c);
					}
				}
			}
			else
			{
				foreach (GameObject o in subtree(go))
				{
					foreach (Component c in o.m_components.ToArray())
					{
						if (c is MonoBehaviour)
						{
							disable((Behaviour)c);
							stopCoroutines((MonoBehaviour)c);
						}
						else if (c is Behaviour)
						{
							disable((Behaviour)c);
						}
					}
				}
			}
		}

		// The object and its descendants that are (or were, when deactivating) active themselves.
		static List<GameObject> subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(go);
			for (int i = 0; i < list.Count; i++)
			{
				foreach (Transform child in list[i].transform.m_children)
				{
					if (child.gameObject.activeSelf)
					{
						list.Add(child.gameObject);
					}
				}
			}
			return list;
		}

		internal static void scheduleDestroy(Object obj, float t)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void destroyNow(Object obj)
		{
			if (obj.m_destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			// A Transform passed here matches no branch below and is left as it is, without the
			// error Unity logs when asked to destroy one.
			Component comp = obj as Component;
			if (go != null)
			{
				if (go.transform.m_parent != null)
				{
					go.transform.m_parent.m_children.Remove(go.transform);
				}
				List<GameObject> all = new List<GameObject>();
				all.Add(go);
				for (int i = 0; i < all.Count; i++)
				{
					foreach (Transform child in all[i].transform.m_children)
					{
						all.Add(child.gameObject);
					}
				}
				foreach (GameObject o in all)
				{
					foreach (Component c in o.m_components.ToArray())
					{
						if (c is Behaviour)
						{
							disable((Behaviour)c);
						}
					}
				}
				foreach (GameObject o in all)
				{
					foreach (Component c in o.m_components.ToArray())
					{
						removeComponent(c);
					}
					o.m_destroyed = true;
					s_objects.Remove(o);
				}
			}
			else if (comp != null && !(comp is Transform))
			{
				if (comp is Behaviour)
				{
					disable((Behaviour)comp);
				}
				removeComponent(comp);
				comp.m_gameObject.m_components.Remove(comp);
			}
			else if (comp == null)
			{
				obj.m_destroyed = true;
			}
		}

		static void removeComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				if (b.m_awoken)
				{
					message(b, "OnDestroy");
				}
				s_behaviours.Remove(b);
				if (b is MonoBehaviour)
				{
					stopCoroutines((MonoBehaviour)b);
					cancelInvoke((MonoBehaviour)b, null);
				}
			}
			c.m_destroyed = true;
		}

		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> prepare)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if (original is Component)
			{
				source = ((Component)original).gameObject;
			}
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				copyFields(original, copy, new Dictionary<Object, Object>(), true);
				copy.name = original.name;
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			beginDefer();
			bool asset = buildingAsset;
			buildingAsset = false;
			GameObject clone = cloneTree(source, null, map);
			buildingAsset = asset;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
				{
					copyFields(pair.Key, pair.Value, map, pair.Key.GetType().Assembly == typeof(Engine).Assembly);
				}
			}
			clone.name = source.name + "(Clone)";
			clone.transform.m_localPosition = position ?? source.transform.position;
			clone.transform.m_localRotation = rotation ?? source.transform.rotation;
			if (prepare != null)
			{
				prepare(clone);
			}
			endDefer();
			return original is Component ? map[original] : clone;
		}

		static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, source.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf)
			{
				go.SetActive(false);
			}
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.m_localPosition = source.transform.m_localPosition;
			go.transform.m_localRotation = source.transform.m_localRotation;
			go.transform.m_localScale = source.transform.m_localScale;
			if (parent != null)
			{
				go.transform.m_parent = parent;
				parent.m_children.Add(go.transform);
			}
			for (int i = 1; i < source.m_components.Count; i++)
			{
				Component c = (Component)Activator.CreateInstance(source.m_components[i].GetType(), true);
				c.m_gameObject = go;
				go.m_components.Add(c);
				if (c is Behaviour)
				{
					((Behaviour)c).m_enabled = ((Behaviour)source.m_components[i]).m_enabled;
				}
				map[source.m_components[i]] = c;
				componentAdded(c);
			}
			foreach (Transform child in source.transform.m_children)
			{
				cloneTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		// Copies what Unity serializes: public and [SerializeField] fields of game scripts, every field of
		// the engine's own components. References into the copied hierarchy point at the copies.
		static void copyFields(object from, object to, Dictionary<Object, Object> map, bool allFields)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Transform)
				&& t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(ALL))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					if (!allFields && !f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null)
					{
						continue;
					}
					object value;
					if (copyValue(f.GetValue(from), f.FieldType, map, allFields, out value))
					{
						f.SetValue(to, value);
					}
				}
			}
		}

		static bool copyValue(object value, Type type, Dictionary<Object, Object> map, bool allFields, out object result)
		{
			result = value;
			if (value == null || value is string || type.IsPrimitive || type.IsEnum)
			{
				return true;
			}
			if (value is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)value, out mapped))
				{
					result = mapped;
				}
				return true;
			}
			if (value is Array)
			{
				Array from = (Array)value;
				Type et = type.GetElementType() ?? typeof(object);
				Array to = Array.CreateInstance(et, from.Length);
				for (int i = 0; i < from.Length; i++)
				{
					object v;
					copyValue(from.GetValue(i), et, map, allFields, out v);
					to.SetValue(v, i);
				}
				result = to;
				return true;
			}
			if (value is IList && type.IsGenericType)
			{
				IList from = (IList)value;
				IList to = (IList)Activator.CreateInstance(value.GetType());
				Type et = type.GetGenericArguments()[0];
				foreach (object item in from)
				{
					object v;
					copyValue(item, et, map, allFields, out v);
					to.Add(v);
				}
				result = to;
				return true;
			}
			if (type.IsValueType)
			{
				return true;
			}
			if (type.IsSerializable && !(value is IDictionary) && value.GetType().GetConstructor(Type.EmptyTypes) != null)
			{
				result = Activator.CreateInstance(value.GetType());
				copyFields(value, result, map, allFields);
				return true;
			}
			return allFields;
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.stack.Push(routine);
			c.startFrame = Time.frameCount;
			s_coroutines.Add(c);
			advance(c);
			return c;
		}

		static void advance(Coroutine c)
		{
			c.waitUntil = -1;
			c.waitFor = null;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					c.stack.Clear();
				}
				if (!more)
				{
					if (c.stack.Count > 0)
					{
						c.stack.Pop();
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					c.stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds)
				{
					c.waitUntil = Time.time + ((WaitForSeconds)current).m_Seconds;
				}
				else if (current is Coroutine)
				{
					c.waitFor = (Coroutine)current;
				}
				return;
			}
			c.done = true;
			s_coroutines.Remove(c);
		}

		internal static void stopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.owner == (object)owner)
				{
					c.done = true;
					s_coroutines.Remove(c);
				}
			}
		}

		internal static void invoke(MonoBehaviour target, string method, float time, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.target = target;
			e.method = method;
			e.due = Time.time + time;
			e.repeat = repeat;
			s_invokes.Add(e);
		}

		internal static void cancelInvoke(MonoBehaviour target, string method)
		{
			s_invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
		}

		internal static void loadLevel(int index)
		{
			s_pendingLevel = index;
		}

		internal static void doLoadLevel(int index)
		{
			s_pendingLevel = -1;
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.transform.m_parent == null && !go.m_dontDestroy)
				{
					destroyNow(go);
				}
			}
			Application.s_loadedLevel = index;
			Time.s_levelLoadTime = Time.time;
			beginDefer();
			Action build;
			if (s_sceneBuilders.TryGetValue(index, out build))
			{
				build();
			}
			else
			{
				// Unlike Unity, which leaves the current scene in place when asked for a scene it
				// cannot load, the old root objects are already destroyed by now, so only
				// DontDestroyOnLoad objects remain.
				Debug.LogError("Scene " + index + " couldn't be loaded");
			}
			endDefer();
			broadcast("OnLevelWasLoaded", index);
		}

		static void runStarts()
		{
			foreach (Behaviour b in s_behaviours.ToArray())
			{
				if (!b.m_started && b.m_onEnableSent && !b.m_destroyed)
				{
					b.m_started = true;
					message(b, "Start");
				}
			}
		}

		static void runMessage(string name)
		{
			foreach (Behaviour b in s_behaviours.ToArray())
			{
				if (b.m_started && b.m_onEnableSent && !b.m_destroyed)
				{
					if (name == "OnGUI")
					{
						GUI.s_rotation = 0;
					}
					message(b, name);
				}
			}
		}

		internal static void step(float dt)
		{
			Time.frameCount++;
			Time.s_realtime += dt;
			// Unlike Unity, which caps a frame's delta at Time.maximumDeltaTime, dt is taken whole
			// here, so at timeScale 1 with a fixedDeltaTime of 0.25 a step of 1 second runs
			// FixedUpdate 4 times.
			Time.s_deltaTime = dt * Time.timeScale;
			Time.s_time += Time.s_deltaTime;
			runStarts();
			s_fixedTime += Time.s_deltaTime;
			while (s_fixedTime >= Time.fixedDeltaTime && Time.timeScale > 0)
			{
				s_fixedTime -= Time.fixedDeltaTime;
				Time.s_inFixedUpdate = true;
				runMessage("FixedUpdate");
				Physics.simulate(Time.fixedDeltaTime);
				Time.s_inFixedUpdate = false;
			}
			runStarts();
			runMessage("Update");
			runInvokes();
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.done || c.startFrame == Time.frameCount)
				{
					continue;
				}
				if (c.owner.m_destroyed)
				{
					s_coroutines.Remove(c);
					continue;
				}
				if ((c.waitFor == null || c.waitFor.done) && Time.time >= c.waitUntil)
				{
					advance(c);
				}
			}
			runMessage("LateUpdate");
			GUI.s_calls.Clear();
			// OnGUI runs once per frame here, whereas Unity calls it several times a frame, once
			// per GUI event such as layout and repaint.
			runMessage("OnGUI");
			foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
			{
				if (d.Value <= Time.time)
				{
					s_destroyQueue.Remove(d);
					destroyNow(d.Key);
				}
			}
			if (s_pendingLevel >= 0)
			{
				doLoadLevel(s_pendingLevel);
			}
		}

		static void runInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.due > Time.time || !s_invokes.Contains(e))
				{
					continue;
				}
				if (e.repeat > 0)
				{
					e.due += e.repeat;
				}
				else
				{
					s_invokes.Remove(e);
				}
				invokeMethod(e.target, e.method);
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float waitUntil = -1;
		internal Coroutine waitFor;
		internal int startFrame;
		internal bool done;
	}
}
