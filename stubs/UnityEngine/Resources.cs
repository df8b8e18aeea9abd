// Stand-in for the engine's Resources folder and prefabs. Resources.Load reads from the Resources
// folder next to the assemblies and returns null for a path that is not there. A prefab is a text
// description (<path>.prefab) of an object tree:
//
//   Name                          an object; its children are indented below it by two spaces
//     +Type field=value ...       a component of the object above, with its field values
//
// A value is a number, true/false, an enum name, "a string", (x,y,z) or (r,g,b,a), [a,b,...] for an
// array or list, @Child/Path for an object of this prefab (@ alone is its root; the component of
// the field's type on it is taken), or res:Path for an asset loaded through Resources.Load.
// Instantiate copies an object tree as the engine does: serialized fields are copied, references
// into the copied tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			path = path.Trim('/');
			if (loaded.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
			string file = Path.Combine(Folder, path + ".prefab");
			if (typeof(GameObject).IsAssignableFrom(type) && File.Exists(file))
				asset = new PrefabReader(File.ReadAllLines(file)).Read();
			// A text asset is the text of <path>.txt.
			else if (type == typeof(TextAsset) && File.Exists(Path.ChangeExtension(file, ".txt")))
				asset = new TextAsset(File.ReadAllText(Path.ChangeExtension(file, ".txt")));
			// A texture is <path>.png; its pixels are not read.
			else if (type == typeof(Texture) && File.Exists(Path.ChangeExtension(file, ".png")))
				asset = new Texture();
			// A sound is <path>.wav; its samples are not read.
			else if (type == typeof(AudioClip) && File.Exists(Path.ChangeExtension(file, ".wav")))
				asset = new AudioClip();
			else
				return null;
			asset.name = Path.GetFileName(path);
			loaded[path] = asset;
			return asset;
		}

		sealed class PrefabReader
		{
			readonly string[] lines;
			int line;
			GameObject root;
			readonly List<Action> references = new List<Action>();

			public PrefabReader(string[] lines) { this.lines = lines; }

			public GameObject Read()
			{
				root = ReadObject(null, 0);
				foreach (Action resolve in references) resolve();
				return root;
			}

			static int Indent(string s) { return s.Length - s.TrimStart(' ').Length; }

			GameObject ReadObject(Transform parent, int indent)
			{
				GameObject go = new GameObject(lines[line].Trim(), true);
				line++;
				// A child without a Transform line sits at its parent's origin.
				if (parent != null) { go.transform.parent = parent; go.transform.localPosition = Vector3.zero; }
				while (line < lines.Length)
				{
					string text = lines[line];
					if (text.Trim().Length == 0) { line++; continue; }
					int i = Indent(text);
					if (i <= indent) break;
					if (text.Trim().StartsWith("+")) { ReadComponent(go, text.Trim().Substring(1)); line++; }
					else ReadObject(go.transform, i);
				}
				return go;
			}

			void ReadComponent(GameObject go, string text)
			{
				List<string> parts = Split(text, ' ');
				Type type = FindType(parts[0]);
				Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				for (int i = 1; i < parts.Count; i++)
				{
					int eq = parts[i].IndexOf('=');
					string member = parts[i].Substring(0, eq), value = parts[i].Substring(eq + 1);
					MemberInfo m = FindMember(type, member);
					if (m == null) throw new InvalidDataException(type.Name + " has no field " + member);
					Type memberType = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
					if (value.StartsWith("@") || value.StartsWith("[@"))
						references.Add(() => SetMember(c, m, Parse(value, memberType)));
					else SetMember(c, m, Parse(value, memberType));
				}
			}

			object Parse(string value, Type type)
			{
				if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
				{
					Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
					List<string> items = Split(value.Substring(1, value.Length - 2), ',');
					IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
					foreach (string item in items) list.Add(Parse(item.Trim(), element));
					if (!type.IsArray) return list;
					Array array = Array.CreateInstance(element, list.Count);
					list.CopyTo(array, 0);
					return array;
				}
				if (value.StartsWith("@"))
				{
					GameObject target = root;
					foreach (string name in value.Substring(1).Split('/', StringSplitOptions.RemoveEmptyEntries))
						target = target.transform.children.Find(t => t.gameObject.name == name).gameObject;
					return type == typeof(GameObject) ? target : target.GetComponent(type);
				}
				if (value.StartsWith("res:")) return Load(value.Substring(4), type);
				if (value.StartsWith("\"")) return value.Substring(1, value.Length - 2).Replace("\\n", "\n");
				if (type == typeof(string)) return value;
				if (type.IsEnum) return Enum.Parse(type, value);
				if (value.StartsWith("("))
				{
					float[] f = Array.ConvertAll(value.Trim('(', ')').Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
					if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
					return Activator.CreateInstance(type, Array.ConvertAll(f, x => (object)x));
				}
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}

			static List<string> Split(string text, char separator)
			{
				List<string> parts = new List<string>();
				int depth = 0, start = 0;
				bool quoted = false;
				for (int i = 0; i <= text.Length; i++)
				{
					if (i == text.Length || (text[i] == separator && depth == 0 && !quoted))
					{
						if (i > start) parts.Add(text.Substring(start, i - start));
						start = i + 1;
					}
					else if (text[i] == '"') quoted = !quoted;
					else if (!quoted && (text[i] == '(' || text[i] == '[')) depth++;
					else if (!quoted && (text[i] == ')' || text[i] == ']')) depth--;
				}
				return parts;
			}
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
				if (type != null) return type;
			}
			throw new InvalidDataException("No component type " + name);
		}

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// The field, or else the writable property, of the name on the type or its bases; null when
		// there is none.
		static MemberInfo FindMember(Type type, string member)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
				if (f != null) return f;
				PropertyInfo p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) return p;
			}
			return null;
		}

		static void SetMember(object target, MemberInfo m, object value)
		{
			if (m is FieldInfo f) f.SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value);
		}

		// Copies an object tree into the scene, as Instantiate does.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			if (copy.activeInHierarchy) Engine.Wake(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(original.name);
			go.layer = original.layer;
			go.SetActive(original.activeSelf);
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
				if (!(c is Transform))
				{
					Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
					clone.gameObject = go;
					go.components.Add(clone);
					map[c] = clone;
				}
			foreach (Transform child in original.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			if (from is Collider col) ((Collider)to).enabled = col.enabled;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsLiteral && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
						f.SetValue(to, Map(f.GetValue(from), map));
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
