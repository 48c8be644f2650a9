// Stand-in for the Unity engine: only the members that the plugin, the example and the tests call.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static void DontDestroyOnLoad(Object target) => Scene.roots.Remove(target as GameObject);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component { }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Scene.roots.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Only Awake is run, at once; Unity would also call Start before the next frame, which
            // this stub never does.
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        /// <summary>
        /// Only this object's own components are searched, unlike Unity, whose
        /// GetComponentsInChildren also searches child objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => components.OfType<T>().ToArray();
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        private Material[] materials = new Material[0];

        public Material[] sharedMaterials
        {
            get => (Material[])materials.Clone();
            set => materials = value;
        }
    }

    // The stand-in's bundle is a text file naming one asset a line.
    public class AssetBundle : Object
    {
        private string[] assetNames;

        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle { assetNames = File.ReadAllLines(path) } : null;

        public T[] LoadAllAssets<T>() where T : Object, new() => assetNames.Where(line => line.Length > 0).Select(line => new T { name = line }).ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        public void GetRootGameObjects(List<GameObject> rootGameObjects) => rootGameObjects.AddRange(roots);
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
