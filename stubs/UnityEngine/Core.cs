// Stand-in for the Unity 4 engine core (object model, life cycle, time); temporary skeleton being moved.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        public string name { get { return null; } set { } }
        public static void Destroy(Object obj) { }
        public static void Destroy(Object obj, float t) { }
        public static Object Instantiate(Object original) { return null; }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return null; }
        public static void DontDestroyOnLoad(Object target) { }
        public static implicit operator bool(Object exists) { return false; }
        public static bool operator ==(Object x, Object y) { return false; }
        public static bool operator !=(Object x, Object y) { return false; }
    }

    public class Component : Object
    {
        public Transform transform { get { return null; } }
        public GameObject gameObject { get { return null; } }
        public Collider collider { get { return null; } }
        public Renderer renderer { get { return null; } }
        public Animation animation { get { return null; } }
        public Camera camera { get { return null; } }
        public AudioSource audio { get { return null; } }
        public T GetComponent<T>() where T : Component { return default(T); }
        public T GetComponentInChildren<T>() where T : Component { return default(T); }
        public T[] GetComponentsInChildren<T>() where T : Component { return null; }
        public void SendMessage(string methodName) { }
        public void SendMessage(string methodName, object value) { }
        public void SendMessageUpwards(string methodName) { }
        public void BroadcastMessage(string methodName, object parameter) { }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get { return false; } set { } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return null; }
        public Coroutine StartCoroutine(string methodName) { return null; }
    }

    public class GameObject : Object
    {
        public GameObject() { }
        public GameObject(string name) { }
        public bool active { get { return false; } }
        public string tag { get { return null; } set { } }
        public GameObject gameObject { get { return null; } }
        public void SetActiveRecursively(bool state) { }
        public Transform transform { get { return null; } }
        public int layer { get { return 0; } set { } }
        public T GetComponent<T>() where T : Component { return default(T); }
        public T GetComponentInChildren<T>() where T : Component { return default(T); }
        public T[] GetComponentsInChildren<T>() where T : Component { return null; }
        public T AddComponent<T>() where T : Component { return default(T); }
        public void SendMessage(string methodName) { }
        public void SendMessage(string methodName, object value) { }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { }
        public static GameObject FindWithTag(string tag) { return null; }
        public static GameObject FindGameObjectWithTag(string tag) { return null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return null; }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position { get { return default(Vector3); } set { } }
        public Vector3 localPosition { get { return default(Vector3); } set { } }
        public Quaternion rotation { get { return default(Quaternion); } set { } }
        public Quaternion localRotation { get { return default(Quaternion); } set { } }
        public Vector3 localScale { get { return default(Vector3); } set { } }
        public Transform parent { get { return null; } set { } }
        public int childCount { get { return 0; } }
        public Transform GetChild(int index) { return null; }
        public Transform Find(string name) { return null; }
        public void LookAt(Vector3 worldPosition) { }
        public void LookAt(Transform target) { }
        public void DetachChildren() { }
        public Vector3 InverseTransformPoint(Vector3 position) { return default(Vector3); }
        public Vector3 TransformDirection(Vector3 direction) { return default(Vector3); }
        public IEnumerator GetEnumerator() { return null; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds) { }
    }
    public sealed class Coroutine : YieldInstruction { }

    public static class Time
    {
        public static float deltaTime { get { return 0f; } }
        public static float time { get { return 0f; } }
        public static float realtimeSinceStartup { get { return 0f; } }
        public static float timeScale { get { return 0f; } set { } }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { }
        public static void Quit() { }
        public static bool isLoadingLevel { get { return false; } }
        public static string loadedLevelName { get { return null; } }
        public static SystemLanguage systemLanguage { get { return default(SystemLanguage); } }
        public static int targetFrameRate { set { } }  // write-only in the scripts
    }
    public enum SystemLanguage { Japanese = 22 }

    public class AsyncOperation : YieldInstruction { }

    public static class Debug
    {
        public static void LogError(object message) { }
        public static void LogWarning(object message) { }
    }

    public enum SendMessageOptions { DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
