// Stand-in for the Unity engine (not Unity's code): Resources.Load over the project's text views and tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        // GameObject: a template from <root>/<path>.prefab, outside the live world (callers Instantiate it).
        // TextAsset: <root>/<path>.json. Sprite, RuntimeAnimatorController: blank placeholders named after the path.
        // A missing file, or any other type, gives null.
        public static T Load<T>(string path) where T : Object
        {
            if (cache.TryGetValue((typeof(T), path), out Object cached))
                return (T)cached;
            string file = Path.Combine(EngineHost.ResourcesPath, path);
            string shortName = path.Substring(path.LastIndexOf('/') + 1);
            Object loaded = null;
            // Sprite and RuntimeAnimatorController loads never give null, even for a path with no
            // asset, unlike Unity, where Resources.Load returns null for a missing asset.
            if (typeof(T) == typeof(GameObject) && File.Exists(file + ".prefab"))
                loaded = ParseView(file + ".prefab", shortName);
            else if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".json"))
                loaded = new TextAsset(shortName, File.ReadAllText(file + ".json"));
            else if (typeof(T) == typeof(Sprite))
                loaded = new Sprite(shortName);
            else if (typeof(T) == typeof(RuntimeAnimatorController))
                loaded = new RuntimeAnimatorController(shortName);
            if (loaded != null)
                cache[(typeof(T), path)] = loaded;
            return (T)loaded;
        }

        // One line per node: "a/b: Comp1, Comp2", ".: Comps" for the root, "a/b < UI/Other" for an instance of
        // another view, "a/b (inactive)" for a node that starts hidden; "#" starts a comment.
        static GameObject ParseView(string file, string name)
        {
            GameObject root = GameObject.CreateTemplate(name);
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                lineNo++;
                string line = raw;
                int hash = line.IndexOf('#');
                if (hash >= 0)
                    line = line.Substring(0, hash);
                if (line.Trim().Length == 0)
                    continue;
                string where = file + ":" + lineNo;

                string view = null;
                int lt = line.IndexOf('<');
                if (lt >= 0)
                {
                    view = line.Substring(lt + 1);
                    line = line.Substring(0, lt);
                    view = view.Trim();
                }
                string comps = "";
                int colon = line.IndexOf(':');
                if (colon >= 0)
                {
                    comps = line.Substring(colon + 1);
                    line = line.Substring(0, colon);
                }
                string nodePath = line.Trim();
                bool inactive = nodePath.EndsWith("(inactive)");
                if (inactive)
                    nodePath = nodePath.Substring(0, nodePath.Length - "(inactive)".Length).Trim();

                GameObject node;
                if (nodePath == ".")
                {
                    node = root;
                }
                else
                {
                    string[] parts = nodePath.Split('/');
                    Transform parent = root.transform;
                    for (int i = 0; i < parts.Length - 1; i++)
                        parent = LastChild(parent, parts[i]) ?? NewNode(parts[i], parent);
                    string nodeName = parts[parts.Length - 1];
                    if (view != null)
                    {
                        GameObject template = Load<GameObject>(view);
                        if (template == null)
                            throw new InvalidDataException(where + ": view '" + view + "' not found");
                        node = Cloner.CloneTree(template, nodeName, false);
                        node.transform.parentTransform = parent;
                        parent.children.Add(node.transform);
                    }
                    else
                    {
                        node = NewNode(nodeName, parent).gameObject;
                    }
                }

                if (inactive)
                    node.active = false;
                foreach (string c in comps.Split(','))
                {
                    string typeName = c.Trim();
                    if (typeName.Length == 0)
                        continue;
                    Type type = ComponentType(typeName);
                    if (type == null)
                        throw new InvalidDataException(where + ": unknown component '" + typeName + "'");
                    if (!typeof(Transform).IsAssignableFrom(type))
                        node.AddComponentOfType(type, false);
                }
            }
            return root;
        }

        static Transform LastChild(Transform parent, string name)
        {
            for (int i = parent.children.Count - 1; i >= 0; i--)
                if (parent.children[i].name == name)
                    return parent.children[i];
            return null;
        }

        static Transform NewNode(string name, Transform parent)
        {
            Transform t = GameObject.CreateTemplate(name).transform;
            t.parentTransform = parent;
            parent.children.Add(t);
            return t;
        }

        // By type name, in UnityEngine or UnityEngine.UI.
        static Type ComponentType(string name)
        {
            Assembly engine = typeof(Object).Assembly;
            Type found = engine.GetType("UnityEngine." + name) ?? engine.GetType("UnityEngine.UI." + name);
            return found != null && typeof(Component).IsAssignableFrom(found) ? found : null;
        }
    }
}
