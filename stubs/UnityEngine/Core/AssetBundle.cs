// Stand-in for the engine's AssetBundle: reads a plain bundle file (JSON object trees) shipped under src/StreamingAssets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A bundle file is {"assets": {"Name": node}}; a node is {"name", "active" (default true), "rect" (a RectTransform),
    /// "components": [{"type": full type name, "fields": {member: value}}], "children": [node, ...]}.
    /// </summary>
    public class AssetBundle : Object
    {
        JsonElement assets;

        public static AssetBundle LoadFromFile(string path)
        {
            // A missing file gives null with nothing logged in this stub, while Unity also returns
            // null but logs an error.
            if (!File.Exists(path)) return null;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
            return new AssetBundle { assets = doc.RootElement.GetProperty("assets").Clone(), name = Path.GetFileName(path) };
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name) as T; }

        public Object LoadAsset(string name)
        {
            if (!assets.TryGetProperty(name, out JsonElement node)) return null;
            GameObject root = Build(node, null);
            EngineHost.MakeAsset(root);
            return root;
        }

        /// <summary>
        /// This does nothing in this stub, unlike Unity, which frees the bundle and, when given
        /// true, also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }

        static GameObject Build(JsonElement node, Transform parent)
        {
            bool rect = node.TryGetProperty("rect", out JsonElement r) && r.GetBoolean();
            var go = new GameObject(node.GetProperty("name").GetString(), rect ? new[] { typeof(RectTransform) } : new Type[0]);
            go.m_ActiveSelf = false;
            if (parent != null) go.transform.SetParent(parent, false);
            if (node.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Component component = go.AddComponent(Resources.FindType(c.GetProperty("type").GetString()));
                    if (c.TryGetProperty("fields", out JsonElement fields)) Set(component, fields);
                }
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) Build(child, go.transform);
            go.m_ActiveSelf = !node.TryGetProperty("active", out JsonElement a) || a.GetBoolean();
            return go;
        }

        static void Set(object target, JsonElement fields)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                PropertyInfo prop = target.GetType().GetProperty(p.Name);
                if (prop != null && prop.CanWrite) prop.SetValue(target, p.Value.Deserialize(prop.PropertyType));
                else target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.SetValue(target, p.Value.Deserialize(target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FieldType));
            }
        }
    }
}
