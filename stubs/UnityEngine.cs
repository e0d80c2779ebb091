// Stand-in for the Unity engine: only the members that the game, the other stand-ins and the example call,
// each doing its work plainly. Engine plays the player loop: frames, coroutines and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
	public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	public static List<GameObject> objects = new List<GameObject>();
	public static string scene, next;
	internal static List<IEnumerator> routines = new List<IEnumerator>();

	// Each frame calls Awake once, then Start once, then Update on the behaviours of active objects, in
	// the order the scene made them; a scene that was asked for replaces this one at the frame's end.
	public static void Frame(float length = 1 / 30f)
	{
		Time.frameCount++;
		Time.deltaTime = length * Time.timeScale;
		Time.unscaledTime += length;
		for (int step = 0; step < 3; step++)
			foreach (GameObject o in objects.ToArray())
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
					if (o.activeInHierarchy && b.enabled && b.calls == step)
					{
						b.calls = Math.Min(step + 1, 2);
						// Awake waits here for a frame and for the behaviour to be enabled, unlike
						// Unity, which calls it as soon as the component is added to an active
						// object, enabled or not.
						b.GetType().GetMethod(new[] { "Awake", "Start", "Update" }[step], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
					}
		foreach (IEnumerator r in routines.ToArray())
			if (!(r.Current is WaitForSeconds w && (w.seconds -= Time.deltaTime) > 0) && !r.MoveNext())
				routines.Remove(r);
		if (next != null)
		{
			scene = next;
			next = null;
			objects.Clear();
			routines.Clear();
			scenes[scene]();
		}
	}
}

public class Object
{
	public string name;

	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
	{
		// Only a GameObject original works here and its children are not copied, unlike Unity,
		// which also clones components and whole hierarchies.
		GameObject from = original as GameObject, copy = new GameObject(from.name) { tag = from.tag, layer = from.layer };
		foreach (Component c in from.components.Skip(1))
			copy.Attach((Component)c.MemberwiseClone());
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy as T;
	}

	public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
	public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
	internal List<Component> components = new List<Component>();
	public string tag = "Untagged";
	public int layer;
	public Transform transform;
	public bool activeSelf { get; private set; } = true;

	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public GameObject gameObject => this;
	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) => activeSelf = value;
	public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public T[] GetComponentsInChildren<T>() => Tree().OfType<T>().ToArray();
	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

	internal Component Attach(Component c)
	{
		c.gameObject = this;
		components.Add(c);
		return c;
	}

	IEnumerable<Component> Tree() => activeSelf ? components.Concat(transform.children.SelectMany(c => c.gameObject.Tree())) : new Component[0];
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public Animation animation => GetComponent<Animation>();
	public bool CompareTag(string tag) => gameObject.tag == tag;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
	internal int calls;

	/// <summary>
	/// Coroutines here belong to no behaviour and end only when they finish or at a scene change,
	/// unlike Unity, which stops them when the starting object is deactivated or destroyed.
	/// </summary>
	public void StartCoroutine(IEnumerator routine) => Engine.routines.Add(routine);
}

public class WaitForSeconds
{
	internal float seconds;

	public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// A child keeps its offset as its parent moves; a rotation turns only about the up axis and looks at points.
public class Transform : Component, IEnumerable
{
	internal List<Transform> children = new List<Transform>();
	Transform up;
	Vector3 local;
	public Quaternion rotation = Quaternion.identity;

	public Transform parent
	{
		get => up;
		set
		{
			Vector3 at = position;
			up?.children.Remove(this);
			up = value;
			up?.children.Add(this);
			position = at;
		}
	}

	public Vector3 position
	{
		get => up == null ? local : up.position + local;
		set => local = up == null ? value : value - up.position;
	}

	public Vector3 forward => rotation.forward;

	public void Rotate(Vector3 eulers)
	{
		double a = eulers.y * Math.PI / 180;
		Vector3 f = rotation.forward;
		rotation.forward = new Vector3((float)(f.x * Math.Cos(a) + f.z * Math.Sin(a)), f.y, (float)(f.z * Math.Cos(a) - f.x * Math.Sin(a)));
	}

	public void LookAt(Transform target) => rotation.forward = (target.position - position).normalized;
	public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public struct Vector2
{
	public float x, y;

	public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
	public float x, y, z;

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 up => new Vector3(0, 1, 0);
	public float sqrMagnitude => Dot(this, this);
	public float magnitude => (float)Math.Sqrt(sqrMagnitude);
	public Vector3 normalized => this * (1 / magnitude);
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

// Stands for a rotation by the direction that it turns the forward axis to, the up axis kept upright.
public struct Quaternion
{
	public Vector3 forward;

	public static Quaternion identity => new Quaternion { forward = new Vector3(0, 0, 1) };

	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		Vector3 f = q.forward, right = new Vector3(f.z, 0, -f.x).normalized;
		return right * v.x + new Vector3(f.y * right.z, f.z * right.x - f.x * right.z, -f.y * right.x) * v.y + f * v.z;
	}
}

public struct Color
{
	public float r, g, b, a;

	public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }

	public static Color white => new Color(1, 1, 1);
	public static Color red => new Color(1, 0, 0);
	public static Color yellow => new Color(1, 0.92f, 0.016f);
	public override string ToString() => $"({r:0.00}, {g:0.00}, {b:0.00})";
}

public static class Mathf
{
	public static float Abs(float f) => Math.Abs(f);
	public static int Max(int a, int b) => Math.Max(a, b);
	public static float Round(float f) => (float)Math.Round(f);
	public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
}

public static class Random
{
	static System.Random random = new System.Random();

	public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
	public static float deltaTime, timeScale = 1, unscaledTime;
	public static int frameCount;
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

// Kept in memory for the run.
public static class PlayerPrefs
{
	static Dictionary<string, object> prefs = new Dictionary<string, object>();

	public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) ? (int)v : defaultValue;
	public static string GetString(string key) => prefs.TryGetValue(key, out object v) ? (string)v : "";
	public static void SetInt(string key, int value) => prefs[key] = value;
	public static void SetString(string key, string value) => prefs[key] = value;
	public static bool HasKey(string key) => prefs.ContainsKey(key);
	public static void Save() { }
	public static void DeleteAll() => prefs.Clear();
}

public static class Application
{
	public static void LoadLevel(string name) => Engine.next = name;
	public static void OpenURL(string url) => Debug.Log("open " + url);
}

public static class Screen { public static int sleepTimeout; }

public static class SleepTimeout { public const int NeverSleep = -1; }

public static class Handheld { public static void Vibrate() => Debug.Log("vibrate"); }

public static class AudioListener { public static float volume = 1; }

public class AudioClip : Object { public float length; }

// Plays for its clip's length, until stopped.
public class AudioSource : Behaviour
{
	public AudioClip clip;
	public bool playOnAwake, loop;
	public float volume = 1;
	float end;

	public bool isPlaying => Time.unscaledTime < end;
	public void Play() => end = Time.unscaledTime + (clip == null ? 0 : clip.length);
	public void Stop() => end = 0;
}

public class Animation : Behaviour
{
	public bool isPlaying;
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
}

public class Light : Behaviour
{
	public Color color = Color.white;
	public float intensity = 1;
}

public class Renderer : Component { public bool enabled = true; }

public struct LayerMask
{
	static Dictionary<string, int> layers = new Dictionary<string, int>();
	int value;

	// Numbers a layer name as it is first asked for, after Unity's eight built-in layers.
	public static int NameToLayer(string name)
	{
		// A name with no layer gets a new number here, unlike Unity, which returns -1 for it.
		if (!layers.ContainsKey(name))
			layers[name] = layers.Count + 8;
		return layers[name];
	}

	public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	public static implicit operator int(LayerMask mask) => mask.value;
}

// A sphere.
public class Collider : Component { public float radius = 0.5f; }

public struct RaycastHit
{
	public Collider collider;
	public Transform transform => collider.transform;
}

public static class Physics
{
	public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
		Object.FindObjectsOfType<Collider>().Where(c => (layerMask >> c.gameObject.layer & 1) == 1 && (c.transform.position - position).magnitude <= radius + c.radius).ToArray();

	// The nearest collider that the ray enters within maxDistance; one that the origin lies inside is passed over.
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
	{
		hitInfo = new RaycastHit();
		Vector3 d = direction.normalized;
		foreach (Collider c in Object.FindObjectsOfType<Collider>())
		{
			Vector3 to = c.transform.position - origin;
			float along = Vector3.Dot(to, d), r2 = c.radius * c.radius, t = along - (float)Math.Sqrt(r2 - to.sqrMagnitude + along * along);
			if (to.sqrMagnitude > r2 && t >= 0 && t <= maxDistance)
			{
				maxDistance = t;
				hitInfo.collider = c;
			}
		}
		return hitInfo.collider != null;
	}

	public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Raycast(start, end - start, out hitInfo, (end - start).magnitude);
}
