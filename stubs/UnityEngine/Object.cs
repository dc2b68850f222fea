// Stands in for the Unity engine's objects: GameObject, Component, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;

	public static void Destroy(Object obj)
	{
		// Objects are removed at once in this stub and OnDestroy is not called, unlike Unity,
		// which destroys them after the current frame's Update loop.
		GameObject.scene.RemoveAll(o => o.IsUnder((GameObject)obj));
	}

	public static T Instantiate<T>(T original) where T : Object
	{
		GameObject copy = (original as GameObject).Copy(null);
		copy.name += "(Clone)";
		foreach(GameObject o in GameObject.scene.ToArray())
		{
			if(o.IsUnder(copy) && o.activeInHierarchy)
			{
				o.Call("Awake");
			}
		}
		return copy as T;
	}
}

public class GameObject : Object
{
	internal static List<GameObject> scene = new List<GameObject>();
	public string tag = "Untagged";
	internal bool activeSelf = true;
	public Transform transform;
	internal List<Component> components = new List<Component>();

	public GameObject(string name)
	{
		this.name = name;
		transform = new Transform { gameObject = this };
		scene.Add(this);
	}

	internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public static GameObject Find(string name)
	{
		string[] path = name.Split('/');
		return scene.Find(o => o.activeInHierarchy && o.Matches(path, path.Length - 1));
	}

	public static GameObject FindWithTag(string tag)
	{
		return scene.Find(o => o.activeInHierarchy && o.tag == tag);
	}

	bool Matches(string[] path, int i)
	{
		return name == path[i] && (i == 0 || transform.parent != null && transform.parent.gameObject.Matches(path, i - 1));
	}

	internal bool IsUnder(GameObject root)
	{
		return this == root || transform.parent != null && transform.parent.gameObject.IsUnder(root);
	}

	/// <summary>
	/// This stub calls no Awake, OnEnable or OnDisable, unlike Unity, which calls them when an
	/// object's active state changes.
	/// </summary>
	public void SetActive(bool value)
	{
		activeSelf = value;
	}

	public T GetComponent<T>() where T : Component
	{
		return components.OfType<T>().FirstOrDefault();
	}

	public T AddComponent<T>() where T : Component
	{
		return (T)AddComponent(typeof(T));
	}

	Component AddComponent(Type type)
	{
		foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
		{
			if(!components.Any(c => required.type.IsInstanceOfType(c)))
			{
				AddComponent(required.type);
			}
		}
		Component added = (Component)Activator.CreateInstance(type);
		added.gameObject = this;
		components.Add(added);
		if(activeInHierarchy)
		{
			(added as MonoBehaviour)?.Call("Awake");
		}
		return added;
	}

	public void SendMessage(string methodName)
	{
		Call(methodName);
	}

	internal void Call(string method, params object[] args)
	{
		foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
		{
			behaviour.Call(method, args);
		}
	}

	internal GameObject Copy(Transform parent)
	{
		GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
		copy.transform.position = transform.position;
		copy.transform.forward = transform.forward;
		if(parent != null)
		{
			copy.transform.SetParent(parent);
		}
		foreach(Component c in components)
		{
			copy.components.Add(c.CopyTo(copy));
		}
		foreach(Transform child in transform.children)
		{
			child.gameObject.Copy(copy.transform);
		}
		return copy;
	}
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;

	public T GetComponent<T>() where T : Component
	{
		return gameObject.GetComponent<T>();
	}

	internal Component CopyTo(GameObject owner)
	{
		Component copy = (Component)MemberwiseClone();
		copy.gameObject = owner;
		return copy;
	}
}

public class MonoBehaviour : Component
{
	class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public int frame;
		public double until;
	}

	static List<Routine> routines = new List<Routine>();
	internal bool started;

	internal bool live => gameObject.activeInHierarchy && GameObject.scene.Contains(gameObject);

	internal void Call(string method, params object[] args)
	{
		GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
	}

	public void StartCoroutine(IEnumerator routine)
	{
		Step(new Routine { owner = this, body = routine });
	}

	static void Step(Routine routine)
	{
		if(routine.body.MoveNext())
		{
			routine.frame = Time.frameCount;
			routine.until = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
			routines.Add(routine);
		}
	}

	internal static void ResumeRoutines()
	{
		foreach(Routine routine in routines.ToArray())
		{
			if(!GameObject.scene.Contains(routine.owner.gameObject))
			{
				routines.Remove(routine);
			}
			else if(routine.frame < Time.frameCount && Time.time >= routine.until - 1e-6)
			{
				routines.Remove(routine);
				Step(routine);
			}
		}
	}
}

public class Transform : Component
{
	/// <summary>
	/// A child's position here is independent of its parent's, unlike Unity, where a child moves
	/// with its parent.
	/// </summary>
	public Vector3 position;
	internal Vector3 forward = new Vector3(0, 0, 1);
	internal Transform parent;
	internal List<Transform> children = new List<Transform>();

	public void SetParent(Transform parent)
	{
		// The transform is not removed from its old parent's children, unlike Unity's SetParent.
		this.parent = parent;
		parent.children.Add(this);
	}

	public Transform GetChild(int index)
	{
		return children[index];
	}

	public void Translate(float x, float y, float z)
	{
		position = position + new Vector3(forward.x * z + forward.z * x, forward.y * z + y, forward.z * z - forward.x * x);
	}

	public void Rotate(float x, float y, float z)
	{
		double a = y * Math.PI / 180;
		forward = new Vector3((float)(forward.x * Math.Cos(a) + forward.z * Math.Sin(a)), forward.y, (float)(forward.z * Math.Cos(a) - forward.x * Math.Sin(a)));
	}

	public void LookAt(Vector3 worldPosition)
	{
		float d = Vector3.Distance(position, worldPosition);
		forward = new Vector3((worldPosition.x - position.x) / d, (worldPosition.y - position.y) / d, (worldPosition.z - position.z) / d);
	}
}

public struct Vector3
{
	public float x;
	public float y;
	public float z;

	public Vector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 operator +(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static float Distance(Vector3 a, Vector3 b)
	{
		return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
	}
}

public class RequireComponent : Attribute
{
	internal Type type;

	public RequireComponent(Type requiredComponent)
	{
		type = requiredComponent;
	}
}
