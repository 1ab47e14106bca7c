// Stand-in for the Unity engine: only what the game's scripts call, and a plain frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine;

public class Object {

	public string name;
	
	/// <summary>
	/// Only a GameObject can be copied here, as this stub casts to it, while Unity's Instantiate
	/// also takes a component.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		GameObject source = (GameObject) original;
		GameObject copy = new GameObject(source.name + "(Clone)");
		copy.components.Clear();
		foreach(Component component in source.components)
		{
			Component clone = (Component) component.MemberwiseClone();
			clone.gameObject = copy;
			copy.components.Add(clone);
		}
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}
}

public class Component : Object {

	public GameObject gameObject;
	public Transform transform { get { return gameObject.transform; } }
	
	public T GetComponent<T>() where T : Component
	{
		return gameObject.GetComponent<T>();
	}
}

public class Transform : Component {

	public Vector3 position;
	public Quaternion rotation;
}

public class MonoBehaviour : Component {

	public bool enabled = true;
	static HashSet<MonoBehaviour> awoken = new(), started = new();
	
	void call(string method)
	{
		GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}
	
	internal void tick()
	{
		if(awoken.Add(this))
		{
			call("Awake");
		}
		if(enabled)
		{
			if(started.Add(this))
			{
				call("Start");
			}
			call("Update");
		}
	}
	
	public void Invoke(string method, float delay)
	{
		StartCoroutine(invokeLater(method, delay));
	}
	
	IEnumerator invokeLater(string method, float delay)
	{
		yield return new WaitForSeconds(delay);
		call(method);
	}
	
	public void StartCoroutine(IEnumerator routine)
	{
		Engine.resume(routine);
	}
}

public class GameObject : Object {

	public static List<GameObject> all = new List<GameObject>();
	internal List<Component> components = new List<Component>();
	public bool activeSelf = true;
	public Transform transform { get { return GetComponent<Transform>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	
	public GameObject(string name)
	{
		this.name = name;
		AddComponent<Transform>();
		all.Add(this);
	}
	
	public void SetActive(bool value)
	{
		// Only sets the flag; Unity also calls OnEnable or OnDisable.
		activeSelf = value;
	}
	
	public T AddComponent<T>() where T : Component
	{
		return (T) AddComponent(typeof(T));
	}
	
	public Component AddComponent(Type type)
	{
		Component component = (Component) Activator.CreateInstance(type);
		component.gameObject = this;
		components.Add(component);
		return component;
	}
	
	public T GetComponent<T>() where T : Component
	{
		return (T) components.Find(component => component is T);
	}
	
	public static GameObject Find(string name)
	{
		// Inactive objects are found too here; Unity's GameObject.Find returns only active ones.
		return all.Find(found => found.name == name);
	}
}

public class Rigidbody : Component {

	public Vector3 force;
	
	public void AddForce(Vector3 push)
	{
		force = new Vector3(force.x + push.x, force.y + push.y, force.z + push.z);
	}
}

public class TextMesh : Component {

	public string text;
}

public struct Vector3 {

	public float x, y, z;
	
	public Vector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
	
	public static float Distance(Vector3 a, Vector3 b)
	{
		double x = a.x - b.x, y = a.y - b.y, z = a.z - b.z;
		return (float) Math.Sqrt(x * x + y * y + z * z);
	}
	
	public override string ToString()
	{
		return "(" + x + ", " + y + ", " + z + ")";
	}
}

public struct Quaternion {

	public float x, y, z, w;
}

public class WaitForSeconds {

	public float seconds;
	
	public WaitForSeconds(float seconds)
	{
		this.seconds = seconds;
	}
}

public static class PlayerPrefs {

	public static int GetInt(string key, int defaultValue)
	{
		// Each key is a file in the working directory here, not Unity's platform preference
		// storage.
		return File.Exists(key + ".pref") ? int.Parse(File.ReadAllText(key + ".pref")) : defaultValue;
	}
	
	public static void SetInt(string key, int value)
	{
		File.WriteAllText(key + ".pref", value.ToString());
	}
}

public static class Time {

	/// <summary>
	/// Fixed here at a sixtieth of a second; Unity measures it each frame.
	/// </summary>
	public static float deltaTime = 1.0f / 60;
	public static float time;
}

public static class Application {

	public static int targetFrameRate;
}

public static class Random {

	static System.Random generator = new System.Random();
	
	public static int Range(int min, int max)
	{
		return generator.Next(min, max);
	}
}

public static class Engine {

	static Dictionary<IEnumerator, float> waiting = new Dictionary<IEnumerator, float>();
	
	internal static void resume(IEnumerator routine)
	{
		if(routine.MoveNext())
		{
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			waiting[routine] = Time.time + (wait == null ? 0 : wait.seconds);
		}
	}
	
	public static void frame()
	{
		foreach(GameObject found in GameObject.all.ToArray())
		{
			foreach(Component component in found.components.ToArray())
			{
				if(found.activeSelf && component is MonoBehaviour behaviour)
				{
					behaviour.tick();
				}
			}
		}
		Time.time += Time.deltaTime;
		foreach(IEnumerator routine in new List<IEnumerator>(waiting.Keys))
		{
			if(waiting[routine] <= Time.time)
			{
				waiting.Remove(routine);
				resume(routine);
			}
		}
	}
	
	public static void run(float seconds)
	{
		for(float passed = 0; passed < seconds; passed += Time.deltaTime)
		{
			frame();
		}
	}
	
	public static void unload()
	{
		GameObject.all.Clear();
		waiting.Clear();
	}
}
