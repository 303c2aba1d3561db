// A plain stand-in for the Unity engine, not the engine itself: only the types and members that
// src/ and the example use, plus the engine's frame loop (Engine.Frame) done once, so that the
// game's scripts build and run in a console.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		
		/// <summary>
		/// Only the original's own components are cloned and the rotation argument is ignored,
		/// unlike Unity, which clones the whole hierarchy and applies the given rotation.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.transform.position = position;
			foreach (Component part in original.components.Where(c => !(c is Transform)))
			{
				copy.Add(part.Copy());
			}
			return copy;
		}
	}
	
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;
		
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		
		public GameObject gameObject
		{
			get { return this; }
		}
		
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		
		public void SetActive(bool value)
		{
			activeSelf = value;
		}
		
		/// <summary>
		/// Finds an active object by name; "parent/child" names the object's parents from the nearest up.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject found in Engine.objects.Where(o => o.activeInHierarchy))
			{
				Transform step = found.transform;
				int i = path.Length - 1;
				while (i >= 0 && step != null && step.gameObject.name == path[i])
				{
					step = step.parent;
					i--;
				}
				if (i < 0) return found;
			}
			return null;
		}
		
		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}
		
		internal Component Add(Component part)
		{
			part.gameObject = this;
			components.Add(part);
			return part;
		}
		
		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject;
		
		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}
		
		public Transform transform
		{
			get { return gameObject.transform; }
		}
		
		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
		
		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}
	
	public class Behaviour : Component
	{
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour
	{
	}
	
	public class Transform : Component
	{
		/// <summary>
		/// Position is a plain field that a parent does not move, unlike Unity, where a child's
		/// world position follows its parent.
		/// </summary>
		public Vector3 position;
		public Transform parent;
	}
	
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
	
	public struct Vector2
	{
		public float x, y;
		
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = System.Math.Clamp(t, 0f, 1f);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}
	}
	
	public struct Vector3
	{
		public float x, y, z;
		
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
	}
	
	public struct Quaternion
	{
		public static Quaternion identity;
	}
	
	public struct Color
	{
		public float r, g, b, a;
		
		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}
	}
	
	public static class Time
	{
		public static float deltaTime;
	}
	
	public static class Random
	{
		private static System.Random source = new System.Random();
		
		public static float Range(float min, float max)
		{
			return min + (float)source.NextDouble() * (max - min);
		}
	}
	
	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}
	
	public static class Application
	{
		/// <summary>
		/// A settable field starting at the working directory, unlike Unity, where
		/// persistentDataPath is a read-only property giving a per-platform folder.
		/// </summary>
		public static string persistentDataPath = System.Environment.CurrentDirectory;
	}
	
	public class AudioClip : Object
	{
	}
	
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		
		/// <summary>
		/// Prints the clip's name: the sound that a player would hear.
		/// </summary>
		public void Play()
		{
			System.Console.WriteLine("♪ " + clip?.name);
		}
	}
	
	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
	}
	
	public class Renderer : Component
	{
		public Material material = new Material();
		
		internal override Component Copy()
		{
			Renderer copy = (Renderer)MemberwiseClone();
			copy.material = new Material { color = material.color };
			return copy;
		}
	}
	
	public class Collider : Component
	{
		public bool isTrigger;
	}
	
	public class BoxCollider : Collider
	{
	}
	
	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool useGravity = true;
	}
	
	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns the first camera on an active object whatever its tag or enabled state, unlike
		/// Unity, which returns an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get { return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}
	
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SpaceAttribute : System.Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}
	
	/// <summary>
	/// The engine's part: the scene's objects and the frame loop that sends the scripts their messages.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		
		/// <summary>
		/// Empties the scene, as a new scene load does.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			started.Clear();
			touching.Clear();
		}
		
		/// <summary>
		/// One frame: trigger messages for overlapping BoxColliders (unit boxes around their
		/// positions), Start on behaviours not started yet, then Update on every enabled behaviour
		/// of an active object.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			List<GameObject> live = objects.Where(o => o.activeInHierarchy).ToList();
			List<BoxCollider> boxes = live.Select(o => o.GetComponent<BoxCollider>()).Where(c => c != null).ToList();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Vector3 a = boxes[i].transform.position;
					Vector3 b = boxes[j].transform.position;
					bool overlap = System.Math.Abs(a.x - b.x) < 1 && System.Math.Abs(a.y - b.y) < 1 && System.Math.Abs(a.z - b.z) < 1;
					if (overlap && touching.Add((boxes[i], boxes[j])))
					{
						Send(boxes[i].gameObject, "OnTriggerEnter", boxes[j]);
						Send(boxes[j].gameObject, "OnTriggerEnter", boxes[i]);
					}
					if (overlap || touching.Remove((boxes[i], boxes[j])))
					{
						string message = overlap ? "OnTriggerStay" : "OnTriggerExit";
						Send(boxes[i].gameObject, message, boxes[j]);
						Send(boxes[j].gameObject, message, boxes[i]);
					}
				}
			}
			
			List<MonoBehaviour> running = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (MonoBehaviour behaviour in running)
			{
				if (started.Add(behaviour)) Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in running)
			{
				Call(behaviour, "Update");
			}
		}
		
		// Trigger messages reach disabled behaviours too, as in Unity.
		private static void Send(GameObject target, string message, Collider other)
		{
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>())
			{
				Call(behaviour, message, other);
			}
		}
		
		private static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(behaviour, arguments);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
	
	public class Button : Behaviour
	{
		public bool interactable = true;
		
		public bool IsInteractable()
		{
			// Only the button's own flag is read, unlike Unity, where a CanvasGroup above the
			// button that blocks interaction also makes this false.
			return interactable;
		}
	}
}
