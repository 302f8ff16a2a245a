// Stands in for the Unity engine: Resources.Load over the Resources folder (Application.dataPath/Resources).
// A prefab is <path>.prefab holding JSON {"name":..., "components":[...], "children":[...]} (a component is
// a class name or {"type":..., "fields":{...}}; a field naming a child path gets that child's GameObject or
// component); it loads as a template outside the scene, which Instantiate clones into it. A TextAsset is
// <path>.txt|.json|.xml|.bytes. Another engine type loads as a blank placeholder when <path>.* exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		public byte[] bytes { get { return data; } }
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".xml", ".bytes" };
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void ClearCache()
		{
			foreach (GameObject t in templates.Values) Scene.MarkDestroyed(t);
			templates.Clear();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string file = Path.Combine(Application.dataPath, "Resources", path);
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab")) return Template(path, file + ".prefab");
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in textExtensions)
					if (File.Exists(file + ext)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file + ext));
			string dir = Path.GetDirectoryName(file);
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)
				&& type != typeof(TextAsset) && type.GetConstructor(Type.EmptyTypes) != null
				&& Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(file) + ".*").Length > 0)
			{
				Object placeholder = (Object)Activator.CreateInstance(type);
				placeholder.name = Path.GetFileName(path);
				return placeholder;
			}
			return null;
		}

		static GameObject Template(string path, string file)
		{
			GameObject t;
			if (templates.TryGetValue(path, out t) && !Object.IsNull(t)) return t;
			bool was = Scene.building;
			Scene.building = true;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
				{
					List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
					t = Build(doc.RootElement, Path.GetFileName(path), null, fields);
					templates[path] = t;
					foreach (KeyValuePair<Component, JsonElement> f in fields) SetFields(f.Key, f.Value, t);
				}
			}
			finally { Scene.building = was; }
			return t;
		}

		static GameObject Build(JsonElement e, string defaultName, Transform parent, List<KeyValuePair<Component, JsonElement>> fields)
		{
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName);
			if (parent != null) go.transform.SetParent(parent, false);
			if (e.TryGetProperty("active", out v)) go.activeFlag = v.GetBoolean();
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (e.TryGetProperty("components", out v))
			{
				HashSet<Component> listed = new HashSet<Component>();
				foreach (JsonElement c in v.EnumerateArray())
				{
					string typeName = c.ValueKind == JsonValueKind.String ? c.GetString() : c.GetProperty("type").GetString();
					Type t = Scene.FindComponentType(typeName);
					if (t == null)
					{
						Debug.LogError("Prefab " + defaultName + ": no component class " + typeName);
						continue;
					}
					// One that RequireComponent already added is taken rather than added again.
					Component comp = go.comps.Find(x => x.GetType() == t && !listed.Contains(x)) ?? go.AddComponent(t);
					listed.Add(comp);
					JsonElement f;
					if (c.ValueKind == JsonValueKind.Object && c.TryGetProperty("fields", out f)) fields.Add(new KeyValuePair<Component, JsonElement>(comp, f));
				}
			}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) Build(child, "GameObject", go.transform, fields);
			return go;
		}

		static void SetFields(Component comp, JsonElement fields, GameObject root)
		{
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo field = null;
				PropertyInfo prop = null;
				for (Type t = comp.GetType(); t != null && field == null && prop == null; t = t.BaseType)
				{
					// Any field, public or private, and below any property with a setter, is
					// filled in this stub, while Unity's serialiser sets only public or
					// SerializeField fields and never properties.
					field = t.GetField(p.Name, Members);
					if (field == null) prop = t.GetProperty(p.Name, Members);
					if (prop != null && prop.GetSetMethod(true) == null) prop = null;
				}
				if (field == null && prop == null)
				{
					Debug.LogError("Prefab " + root.name + ": " + comp.GetType().Name + " has no field " + p.Name);
					continue;
				}
				object value = Convert(p.Value, field != null ? field.FieldType : prop.PropertyType, comp.go, root);
				if (field != null) field.SetValue(comp, value); else prop.SetValue(comp, value);
			}
		}

		static object Convert(JsonElement v, Type t, GameObject owner, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String) return Reference(v.GetString(), t, owner, root);
			bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
			if (v.ValueKind == JsonValueKind.Array && (t.IsArray || list))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				Array items = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray()) items.SetValue(Convert(x, et, owner, root), i++);
				return t.IsArray ? items : Activator.CreateInstance(t, items);
			}
			if (v.ValueKind == JsonValueKind.Array && t.IsValueType)
			{
				// Vector2/3/4, Color, Quaternion, Rect...: the constructor taking that many floats.
				foreach (ConstructorInfo c in t.GetConstructors())
				{
					ParameterInfo[] ps = c.GetParameters();
					if (ps.Length != v.GetArrayLength() || Array.Exists(ps, q => q.ParameterType != typeof(float))) continue;
					List<object> args = new List<object>();
					foreach (JsonElement x in v.EnumerateArray()) args.Add(x.GetSingle());
					return c.Invoke(args.ToArray());
				}
			}
			if (v.ValueKind == JsonValueKind.Object && t.IsClass && !typeof(Object).IsAssignableFrom(t))
			{
				// A plain class the editor would serialise, built by the constructor whose parameter names
				// are the object's keys (an EventDelegate of a target and a methodName, say).
				foreach (ConstructorInfo c in t.GetConstructors())
				{
					ParameterInfo[] ps = c.GetParameters();
					JsonElement x;
					if (ps.Length == 0 || Array.Exists(ps, q => !v.TryGetProperty(q.Name, out x))) continue;
					return c.Invoke(Array.ConvertAll(ps, q => Convert(v.GetProperty(q.Name), q.ParameterType, owner, root)));
				}
			}
			return v.Deserialize(t, jsonOptions);
		}

		// A child path below the component's object (or below the prefab's root, "/" being the root itself);
		// else an asset of that path.
		static Object Reference(string path, Type t, GameObject owner, GameObject root)
		{
			Transform tr = path == "" || path == "." ? owner.transform : path == "/" ? root.transform : owner.transform.Find(path) ?? root.transform.Find(path);
			if (tr != null)
			{
				if (t.IsAssignableFrom(typeof(GameObject))) return tr.go;
				if (typeof(Component).IsAssignableFrom(t)) return tr.go.GetComponent(t);
			}
			Object asset = Load(path, t);
			if (asset == null) Debug.LogWarning("Prefab " + root.name + ": nothing at " + path + " for a " + t.Name);
			return asset;
		}
	}
}
