// Stands in for the engine: objects, components, scripts and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>Copies a GameObject, or a component's whole object, with its children and components.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Copy(source, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if(original is GameObject)
				return copy;
			return copy.components[source.components.IndexOf((Component)original)];
		}

		static GameObject Copy(GameObject source, Transform parent) {
			// The copy keeps its source's name, unlike Unity, whose Instantiate appends "(Clone)"
			// to the copied root's name.
			GameObject copy = new GameObject(source.name) { layer = source.layer, activeSelf = source.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			// The engine copies saved (public) fields; private fields keep their initializers.
			foreach(Component part in source.components.Skip(1)){
				Component made = (Component)Activator.CreateInstance(part.GetType());
				made.gameObject = copy;
				// Values are copied as they stand, so a field pointing into the copied hierarchy
				// still points at the source, unlike Unity, which redirects such references to the
				// copy.
				foreach(FieldInfo field in part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					field.SetValue(made, field.GetValue(part));
				copy.components.Add(made);
			}
			foreach(Transform child in source.transform)
				Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>() where T : Component {
			for(Transform t = transform; t != null; t = t.parent){
				T found = t.GetComponent<T>();
				if(found != null)
					return found;
			}
			return null;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void Invoke(string methodName, float time) {
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() {
			Engine.invokes.RemoveAll(call => call.target == this);
		}

		/// <summary>Calls the script's method of that name, if it has one, as the engine sends messages.</summary>
		internal void Send(string method, object argument = null) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if(m != null)
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { argument }, null);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public int layer;
		public bool activeSelf = true;
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name = "New Game Object") {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) {
			// Only sets the flag, unlike Unity, which also sends OnEnable or OnDisable to the
			// scripts.
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T added = new T { gameObject = this };
			components.Add(added);
			return added;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}
	}

	/// <summary>Position, rotation (about z) and scale, each local to the parent.</summary>
	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		/// <summary>Setting it keeps the local values.</summary>
		public Transform parent {
			get { return parentTransform; }
			// Unlike Unity, whose parent setter keeps the world position and rotation and changes
			// the local values instead.
			set {
				if(parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : new Quaternion { angle = parent.rotation.angle + localRotation.angle }; }
			set { localRotation = parent == null ? value : new Quaternion { angle = value.angle - parent.rotation.angle }; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Transform FindChild(string name) {
			return children.Find(child => child.name == name);
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}

		Vector3 TransformPoint(Vector3 p) {
			Vector2 turned = localRotation.Turn(new Vector2(p.x * localScale.x, p.y * localScale.y));
			Vector3 inParent = new Vector3(localPosition.x + turned.x, localPosition.y + turned.y, localPosition.z + p.z * localScale.z);
			return parent == null ? inParent : parent.TransformPoint(inParent);
		}

		Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 inParent = parent == null ? p : parent.InverseTransformPoint(p);
			Vector2 turned = new Quaternion { angle = -localRotation.angle }.Turn(new Vector2(inParent.x - localPosition.x, inParent.y - localPosition.y));
			return new Vector3(turned.x / localScale.x, turned.y / localScale.y, (inParent.z - localPosition.z) / localScale.z);
		}
	}
}
