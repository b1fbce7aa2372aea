// Stands in for UnityEngine.Resources and TextAsset: files under <output folder>/Resources/ (text assets, and blank placeholder prefabs).
//
// A path.prefab file holds one line per component: "TypeName" (on the root) or "Child/Path: TypeName" (the child objects are
// created as needed); "Child/Path" alone just creates the child. A line without ':' that names a Component type is a component,
// otherwise a child. "Child/Path: tag=Name", "Child/Path: layer=N" and "Child/Path: pos=x,y,z" (empty path: the root) set that object's tag, layer or local position; "Child/Path: size=x,y,z" its BoxCollider's size (after the BoxCollider line). Types are found by simple name in the loaded assemblies. The prefab becomes an inactive template (outside the
// scene: Find and the frame loop skip it) that Instantiate clones into an active object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            _bytes = bytes;
        }

        public byte[] bytes { get { return _bytes; } }

        // Decoded as UTF-8 (or by its byte order mark), without the mark.
        public string text
        {
            get
            {
                using (StreamReader r = new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true))
                    return r.ReadToEnd();
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

        // null when no such file.
        public static Object Load(string path)
        {
            Object found;
            if (cache.TryGetValue(path, out found) && found != null) return found;
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (File.Exists(basePath + ".prefab")) found = BuildPrefab(name, File.ReadAllLines(basePath + ".prefab"));
            else if (File.Exists(basePath + ".xml")) found = new TextAsset(name, File.ReadAllBytes(basePath + ".xml"));
            else if (File.Exists(basePath + ".txt")) found = new TextAsset(name, File.ReadAllBytes(basePath + ".txt"));
            else if (File.Exists(basePath + ".bytes")) found = new TextAsset(name, File.ReadAllBytes(basePath + ".bytes"));
            else return null;
            cache[path] = found;
            return found;
        }

        static GameObject BuildPrefab(string name, string[] lines)
        {
            GameObject root = new GameObject(name);
            root.template = true;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0) continue;
                string childPath, typeName;
                int colon = line.IndexOf(':');
                if (colon >= 0)
                {
                    childPath = line.Substring(0, colon).Trim();
                    typeName = line.Substring(colon + 1).Trim();
                }
                else if (FindType(line) != null) { childPath = ""; typeName = line; }
                else { childPath = line; typeName = ""; }

                GameObject target = childPath.Length == 0 ? root : MakeChild(root, childPath);
                if (typeName.Length == 0 || typeName == "Transform") continue;
                if (typeName.StartsWith("tag=")) { target.tag = typeName.Substring(4); continue; }
                if (typeName.StartsWith("layer=")) { target.layer = int.Parse(typeName.Substring(6)); continue; }
                if (typeName.StartsWith("pos=")) { target.transform.localPosition = ParseVector(typeName.Substring(4)); continue; }
                if (typeName.StartsWith("size=")) { target.GetComponent<BoxCollider>().size = ParseVector(typeName.Substring(5)); continue; }
                Type type = FindType(typeName);
                if (type == null) throw new InvalidOperationException("Prefab " + name + ": no component type named " + typeName);
                target.AddComponent(type);
            }
            return root;
        }

        static Vector3 ParseVector(string text)
        {
            string[] v = text.Split(',');
            return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture));
        }

        static GameObject MakeChild(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.Find(part);
                if ((object)next == null)
                {
                    next = new GameObject(part).transform;
                    next.AttachTo(t);
                }
                t = next;
            }
            return t.gameObject;
        }

        static Type FindType(string simpleName)
        {
            Type found;
            if (typesByName.TryGetValue(simpleName, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == simpleName && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) { found = t; break; }
                }
                if (found != null) break;
            }
            if (found != null) typesByName[simpleName] = found;
            return found;
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }
    }
}
