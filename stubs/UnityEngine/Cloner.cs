// Stand-in for Unity's Object.Instantiate: clones a GameObject tree with its components' serialized fields.
// Serialized fields: public or [SerializeField], not [NonSerialized]/static/readonly (engine types: [SerializeField] only).
// Plain [Serializable] classes, arrays and lists are deep-copied; object references inside the tree point into the clone;
// like Unity's deserializer, null serializable class/array/list fields come out as empty instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public partial class Object
	{
		internal Object CloneAsset()
		{
			// MemberwiseClone copies references, so the clone shares reference-typed fields with
			// its source. For example, a cloned Material shares its property dictionary, and
			// SetTexture on one shows on both. Unity's copy is independent.
			var o = (Object)MemberwiseClone();
			o.m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
			return o;
		}
	}

	internal static class Cloner
	{
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Transform parent, (Vector3 pos, Quaternion rot)? at)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(src, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
			clone.name = src.name + "(Clone)";
			Transform ct = clone.transform, st = src.transform;
			if (parent == null) { ct.m_LocalPosition = st.position; ct.m_LocalRotation = st.rotation; }
			// make the clone live, then attach it and run Awake/OnEnable
			foreach (GameObject g in GameObject.WalkAll(clone))
			{
				GameObject.s_Live.Add(g);
				foreach (Component c in g.m_Components) EngineLoop.RegisterSilently(c);
			}
			if (parent != null)
			{
				ct.m_Parent = parent;
				parent.m_Children.Add(ct);
			}
			if (at.HasValue) { ct.position = at.Value.pos; ct.rotation = at.Value.rot; }
			EngineLoop.RefreshTree(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
			g.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			Transform s = src.transform, d = g.transform;
			d.m_LocalPosition = s.m_LocalPosition; d.m_LocalRotation = s.m_LocalRotation; d.m_LocalScale = s.m_LocalScale;
			foreach (Component c in src.m_Components)
				if (!(c is Transform) && !c.m_Destroyed) map[c] = g.AddComponentNoLifecycle(c.GetType());
			foreach (Transform child in s.m_Children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.m_Parent = d;
				d.m_Children.Add(cg.transform);
			}
			return g;
		}

		// fills null serializable fields with empty instances (what Unity's deserializer hands out)
		internal static void Normalize(Component c) => CopyFields(c, c, c.GetType(), null, 0);

		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out FieldInfo[] found)) return found;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
						bool engine = t.Assembly == typeof(Object).Assembly;
						bool marked = f.IsDefined(typeof(SerializeField));
						if (engine ? !marked : !(f.IsPublic || marked)) continue;
						if (!IsSerializable(f.FieldType, 0)) continue;
						list.Add(f);
					}
				return s_Fields[type] = list.ToArray();
			}
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				object v = f.GetValue(src);
				object nv = CloneValue(v, f.FieldType, map, depth);
				if (map != null || v == null) f.SetValue(dst, nv);
			}
		}

		internal static bool IsSerializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute));
			if (depth > 0 && (t.IsArray || IsList(t))) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), 1);
			if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0], 1);
			return IsPlainClass(t);
		}
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		internal static bool IsPlainClass(Type t) => t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
			&& !typeof(IEnumerable).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

		internal static object CloneValue(object v, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (v is Object o) return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return v;
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				if (!(v is Array a)) return Array.CreateInstance(et, 0);
				if (map == null) { foreach (object item in a) if (item != null && !(item is Object)) Normalize(item, depth + 1); return a; }
				Array na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), et, map, depth + 1), i);
				return na;
			}
			if (IsList(type))
			{
				Type et = type.GetGenericArguments()[0];
				if (!(v is IList l)) return Activator.CreateInstance(type);
				if (map == null) { foreach (object item in l) if (item != null && !(item is Object)) Normalize(item, depth + 1); return l; }
				var nl = (IList)Activator.CreateInstance(type);
				foreach (object item in l) nl.Add(CloneValue(item, et, map, depth + 1));
				return nl;
			}
			if (depth >= MaxDepth) return v != null && map == null ? v : null;
			if (v == null)
			{
				object inst = Create(type);
				CopyFields(inst, inst, type, null, depth + 1);
				return inst;
			}
			if (map == null) { Normalize(v, depth); return v; }
			Type rt = v.GetType();
			object n = Create(rt);
			CopyFields(v, n, rt, map, depth + 1);
			return n;
		}
		static void Normalize(object v, int depth) => CopyFields(v, v, v.GetType(), null, depth + 1);
		static object Create(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
	}
}
