/*
 * Stand-in for the Unity engine: not the engine, only the members the game's scripts call, run as
 * Unity runs them. Engine is the host's part (the levels' builders and the frame loop), which the
 * start program or a test drives. What a player would see is one line on the console.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public struct Vector3 {
  public float x, y, z;
  public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
  public static Vector3 up => new Vector3(0, 1, 0);
  public static Vector3 right => new Vector3(1, 0, 0);
  public static Vector3 left => new Vector3(-1, 0, 0);
  public static Vector3 forward => new Vector3(0, 0, 1);
  public static Vector3 back => new Vector3(0, 0, -1);
  public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
  public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
  public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
  public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public class Transform {
  public Vector3 position;
  public void Translate(Vector3 v) { position = position + v; }
}

public class GameObject {
  public string name;
  public Transform transform = new Transform();
  internal List<Component> components = new List<Component>();
  internal bool kept;
  public GameObject(string name) { this.name = name; Engine.objects.Add(this); }
  public GameObject gameObject => this;
  // Awake and OnEnable run as the component is added, Start before its first Update.
  public T AddComponent<T>() where T : Component, new() {
    var c = new T { gameObject = this };
    components.Add(c);
    (c as MonoBehaviour)?.call("Awake");
    (c as MonoBehaviour)?.call("OnEnable");
    return c;
  }
  public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
  public void SendMessage(string method) {
    foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.call(method);
  }
}

public class Component {
  public GameObject gameObject { get; internal set; }
  public Transform transform => gameObject.transform;
  public string name => gameObject.name;
}

public class MonoBehaviour : Component {
  internal bool started;
  public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
  public Animation animation => gameObject.GetComponent<Animation>();
  // Finds the script's own method by name, private or not, as Unity does.
  internal void call(string method) {
    GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions)?.Invoke(this, null);
  }
  public void Invoke(string method, float delay) { Engine.later(this, delay, () => call(method)); }
  public void StartCoroutine(IEnumerator routine) {
    if (routine.MoveNext()) Engine.later(this, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine(routine));
  }
  public static void Destroy(GameObject o) { Engine.doomed.Add(o); }
  public static void DontDestroyOnLoad(Component c) { c.gameObject.kept = true; }
}

public class WaitForSeconds {
  internal float seconds;
  public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// Mass 1: a force changes the velocity by itself times the fixed step.
public class Rigidbody : Component {
  public bool isKinematic;
  public Vector3 velocity;
  public void AddForce(Vector3 force) { velocity = velocity + force * Time.deltaTime; }
}

public class AnimationState {
  public float length;
}

public class Animation : Component {
  Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
  public AnimationState this[string clip] => clips.TryGetValue(clip, out var s) ? s : clips[clip] = new AnimationState();
  public void Play(string clip) { Console.WriteLine(name + " plays " + clip); }
}

public class AudioSource : Component {
  public void Play() { Console.WriteLine(name + " sounds"); }
}

public class TextMesh : Component {
  public string text;
}

// A box around its object's position.
public class Collider : Component {
  public Vector3 size = new Vector3(2, 2, 2);
}

public enum KeyCode { Escape }
public enum TouchPhase { Began }
public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

public struct Touch {
  public TouchPhase phase;
  public Vector3 position;
}

// The host feeds taps, touches and keys; each holds for one frame.
public static class Input {
  public static Vector3 acceleration;
  public static bool mouse, escape;
  public static List<Touch> touches = new List<Touch>();
  public static int touchCount => touches.Count;
  public static Touch GetTouch(int i) => touches[i];
  public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
  public static bool GetKeyDown(KeyCode key) => escape;
}

public struct Ray {
  public Vector3 origin;
}

public struct RaycastHit {
  public Collider collider;
}

// Orthographic and looking along +z: a screen point is the same x and y in the world.
public class Camera {
  public static Camera main { get; } = new Camera();
  public Ray ScreenPointToRay(Vector3 point) => new Ray { origin = point };
}

public static class Physics {
  // Hits the nearest collider whose box holds the ray's x and y.
  public static bool Raycast(Ray ray, out RaycastHit hit) {
    hit = new RaycastHit { collider = Engine.objects.Select(o => o.GetComponent<Collider>())
      .Where(c => c != null && Math.Abs(c.transform.position.x - ray.origin.x) <= c.size.x / 2 && Math.Abs(c.transform.position.y - ray.origin.y) <= c.size.y / 2)
      .OrderBy(c => c.transform.position.z).FirstOrDefault() };
    return hit.collider != null;
  }
}

public static class Application {
  public static int loadedLevel { get; internal set; }
  public static void LoadLevel(int level) { Engine.next = level; }
  public static void Quit() { Engine.quit = true; Console.WriteLine("quit"); }
}

public static class Screen {
  public static ScreenOrientation orientation { set { Console.WriteLine("orientation " + value); } }
}

public static class Time {
  public static float deltaTime => 0.02f;
}

public static class Random {
  static System.Random random = new System.Random();
  public static int Range(int min, int max) => random.Next(min, max);
}

public static class Debug {
  public static void Log(object message) { Console.WriteLine(message); }
}

// Kept in a file beside the program, so saved values survive a restart.
public static class PlayerPrefs {
  static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
  static Dictionary<string, int> load() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
  public static bool HasKey(string key) => load().ContainsKey(key);
  public static int GetInt(string key) => load().GetValueOrDefault(key);
  public static void SetInt(string key, int value) {
    var prefs = load();
    prefs[key] = value;
    File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
  }
  public static void DeleteAll() { File.Delete(path); }
}

// The host's part: levels are built by the builder registered for their number, and each frame
// runs Start, FixedUpdate, the physics step, Update, the due Invokes and coroutines, then the
// destroys and the level load.
public static class Engine {
  public static Dictionary<int, Action> levels = new Dictionary<int, Action>();
  public static List<GameObject> objects = new List<GameObject>();
  public static bool quit;
  internal static List<GameObject> doomed = new List<GameObject>();
  internal static int next = -1;
  static float now;
  static List<(float at, MonoBehaviour by, Action act)> timers = new List<(float, MonoBehaviour, Action)>();

  internal static void later(MonoBehaviour by, float delay, Action act) { timers.Add((now + delay, by, act)); }

  static List<MonoBehaviour> behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

  static void kill(GameObject o) {
    if (objects.Remove(o)) foreach (var b in o.components.OfType<MonoBehaviour>()) b.call("OnDisable");
  }

  public static void Frame() {
    foreach (var b in behaviours().Where(b => !b.started)) { b.started = true; b.call("Start"); }
    foreach (var b in behaviours()) b.call("FixedUpdate");
    foreach (var r in objects.Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic)) {
      r.velocity = r.velocity + Vector3.up * (-9.81f * Time.deltaTime);
      r.transform.Translate(r.velocity * Time.deltaTime);
    }
    foreach (var b in behaviours()) b.call("Update");
    now += Time.deltaTime;
    foreach (var t in timers.Where(t => t.at <= now + 0.001f).ToList()) {
      timers.Remove(t);
      if (objects.Contains(t.by.gameObject)) t.act();
    }
    Input.mouse = Input.escape = false;
    Input.touches.Clear();
    if (next >= 0) {
      foreach (var o in objects.Where(o => !o.kept).ToList()) kill(o);
      Application.loadedLevel = next;
      next = -1;
      Console.WriteLine("level " + Application.loadedLevel + " loaded");
      levels[Application.loadedLevel]();
    }
    foreach (var o in doomed.Where(objects.Contains).ToList()) {
      kill(o);
      Console.WriteLine(o.name + " destroyed");
    }
    doomed.Clear();
  }

  public static void Run(float seconds) {
    for (float t = 0; t < seconds - 0.001f && !quit; t += Time.deltaTime) Frame();
  }

  // Empties the scene, for a test.
  public static void Reset() {
    foreach (var o in objects.ToList()) kill(o);
    doomed.Clear();
    timers.Clear();
    levels.Clear();
    next = -1;
    quit = false;
  }
}

}
