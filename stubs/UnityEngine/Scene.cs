// Stands in for the Unity engine: the one scene's bookkeeping (root objects, behaviours, coroutines,
// invokes, pending destroys), lifecycle calls by reflection, destroying and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float time, rate;
		}

		// Set while a template (prefab) or a clone is built: its objects are not in the scene yet.
		internal static bool building;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static List<GameObject> AllObjects(bool includeInactive)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) Walk(r, includeInactive, all);
			return all;
		}

		static void Walk(GameObject go, bool includeInactive, List<GameObject> all)
		{
			if (!includeInactive && !go.activeFlag) return;
			all.Add(go);
			foreach (Transform c in go.transform.children.ToArray()) Walk(c.go, includeInactive, all);
		}

		internal static void Clear()
		{
			foreach (GameObject go in roots) MarkDestroyed(go);
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			building = false;
		}

		// Destroyed without callbacks (EngineLoop.Reset, dropped templates).
		internal static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.comps) c.destroyed = true;
			go.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.go);
		}

		// ---- lifecycle ----

		// The instance method of that name and parameter count, of any access, searched up to MonoBehaviour.
		internal static MethodInfo FindMethod(Type type, string name, int arity)
		{
			var key = (type, name, arity);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Members))
					if (m.Name == name && m.GetParameters().Length == arity && !m.IsGenericMethodDefinition) { found = m; break; }
			methods[key] = found;
			return found;
		}

		static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		// Calls a lifecycle method if the behaviour has one; an IEnumerator Start runs as a coroutine.
		internal static void Call(Behaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			if (m == null) return;
			object r = Run(m, b, null);
			if (r is IEnumerator && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, (IEnumerator)r, null);
		}

		static MethodInfo FindMessage(MonoBehaviour b, string name, object value)
		{
			int arity = value != null ? 1 : 0;
			return FindMethod(b.GetType(), name, arity) ?? FindMethod(b.GetType(), name, 1 - arity);
		}

		// A message sent by name (SendMessage): true when the behaviour has a method of that name.
		internal static bool CallMessage(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = FindMessage(b, name, value);
			if (m == null) return false;
			object r = Run(m, b, m.GetParameters().Length == 0 ? null : new object[] { value });
			if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, name);
			return true;
		}

		internal static object CallByName(MonoBehaviour b, string name, object value, bool coroutine)
		{
			MethodInfo m = FindMessage(b, name, value);
			if (m == null || (coroutine && !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)))
			{
				Debug.LogError((coroutine ? "Coroutine '" : "Trying to Invoke method: ") + b.GetType().Name + "." + name + " couldn't be called.");
				return null;
			}
			return Run(m, b, m.GetParameters().Length == 0 ? null : new object[] { value });
		}

		internal static void Awake(Behaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void Enable(Behaviour b)
		{
			if (b.onEnabled || !b.enabledFlag || !b.awoken || b.destroyed || !b.go.Live) return;
			b.onEnabled = true;
			Call(b, "OnEnable");
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.onEnabled) return;
			b.onEnabled = false;
			Call(b, "OnDisable");
		}

		internal static void LiveChanged(GameObject go, bool was)
		{
			bool now = go.Live;
			if (now != was) SetLive(go, now);
		}

		// Awake and OnEnable (or OnDisable, stopping coroutines) down an object that came alive (or died).
		static void SetLive(GameObject go, bool live)
		{
			foreach (Component c in go.comps.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (go.Live != live) return;
				if (b == null || b.destroyed) continue;
				if (live)
				{
					Awake(b);
					Enable(b);
				}
				else
				{
					Disable(b);
					StopCoroutines(co => ReferenceEquals(co.owner, b));
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.go.activeFlag && child.go.Live == live) SetLive(child.go, live);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.go.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, method = method, root = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines) if (match(c)) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		// Runs the coroutine to its next yield; a yielded IEnumerator runs nested, at once.
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved = false;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
				}
				if (c.done) { coroutines.Remove(c); return; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count > 0) continue;
					c.done = true;
					coroutines.Remove(c);
					// A coroutine waiting on this one resumes at once, as in Unity.
					foreach (Coroutine w in coroutines.ToArray()) if (w.wait == c && !w.done) Step(w);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				// As in Unity, coroutines resume in the order they yielded: one started from another
				// yields first and so resumes before it.
				coroutines.Remove(c);
				coroutines.Add(c);
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.frame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		internal static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c, endOfFrame)) Step(c);
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0f) i.time += i.rate; else invokes.Remove(i);
				CallByName(i.owner, i.method, null, false);
			}
		}

		// ---- destroying ----

		internal static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray())
				if (p.Value <= Time.time)
				{
					pendingDestroys.Remove(p);
					DestroyNow(p.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Transform p = go.transform.parentT;
				if (!ReferenceEquals(p, null)) p.children.Remove(go.transform); else roots.Remove(go);
				DestroyTree(go);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component)
			{
				DestroyComponent((Component)obj);
				((Component)obj).go.comps.Remove((Component)obj);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.go);
			foreach (Component c in go.comps.ToArray()) DestroyComponent(c);
			go.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				Disable(b);
				if (b.awoken) Call(b, "OnDestroy");
				StopCoroutines(co => ReferenceEquals(co.owner, b));
				invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
				behaviours.Remove(b);
			}
			c.destroyed = true;
		}

		// ---- cloning (Instantiate) ----

		internal static Object Clone(Object original, Action<Transform> place)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject root;
			try { root = CopyTree(src, null, map); }
			finally { building = wasBuilding; }
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map, 0);
			if (place != null) place(root.transform);
			if (!building)
			{
				EnterScene(root);
				roots.Add(root);
				if (root.Live) SetLive(root, true);
			}
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.activeFlag = src.activeFlag;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (!ReferenceEquals(parent, null)) dst.transform.SetParent(parent, false);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				Component n = dst.AddRaw(c.GetType());
				if (c is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.go, dst.transform, map);
			return dst;
		}

		static void EnterScene(GameObject go)
		{
			go.inScene = true;
			foreach (Component c in go.comps) if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.children) EnterScene(child.go);
		}

		static readonly Type[] engineBases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Copies the fields a clone keeps, as Unity serializes them: public fields (and, since the stand-ins
		// mark none [SerializeField], every field of a class of UnityEngine or Plugins) holding values, engine
		// objects, arrays, lists or [Serializable] classes; references into the cloned tree point to the
		// clones. Other fields keep the new object's own values.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Members))
				{
					if (!f.IsPublic && t.Assembly != typeof(Object).Assembly && t.Assembly.GetName().Name != "Plugins") continue;
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v;
					if (CopyValue(f.GetValue(src), map, depth, out v)) f.SetValue(dst, v);
				}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object mapped;
			if (v is Object) { if (map.TryGetValue(v, out mapped)) copy = mapped; return true; }
			if (depth > 8) return false;
			Type vt = v.GetType();
			if (vt.IsArray && vt.GetArrayRank() == 1)
			{
				Array a = (Array)v, na = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; CopyValue(a.GetValue(i), map, depth + 1, out e); na.SetValue(e, i); }
				copy = na;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v) { object e; CopyValue(item, map, depth + 1, out e); nl.Add(e); }
				copy = nl;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !(vt.Namespace ?? "").StartsWith("System"))
			{
				copy = memberwiseClone.Invoke(v, null);
				CopyFields(v, copy, map, depth + 1);
				return true;
			}
			return false;
		}

		// ---- class names ----

		// A component class by name: a global-namespace (or fully qualified) name first, then any namespace;
		// only among the assemblies loaded beside this engine (a test may load the game more than once).
		internal static Type FindComponentType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			Assembly[] asms = new List<Assembly>(System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Scene).Assembly).Assemblies).ToArray();
			foreach (Assembly a in asms)
			{
				Type t = a.GetType(name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
			}
			if (found == null)
				foreach (Assembly a in asms)
				{
					Type[] ts;
					try { ts = a.GetTypes(); }
					catch (ReflectionTypeLoadException e) { ts = e.Types; }
					foreach (Type t in ts)
						if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
					if (found != null) break;
				}
			types[name] = found;
			return found;
		}
	}
}
