// Stand-in for the engine's layer mask and layer-name table (UnityEngine.LayerMask).
namespace UnityEngine
{
    public struct LayerMask
    {
        // Layer names as the project's settings give them; the engine's built-in ones are filled in.
        // Other layers are named by the start program or a test through SetLayerName (not an engine API).
        static readonly string[] layerNames = NewTable();

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = default(LayerMask);
            mask.m_Mask = intVal;
            return mask;
        }

        static string[] NewTable()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        // Stand-in hook: names a layer (0..31) as the project's tag and layer settings would.
        public static void SetLayerName(int layer, string layerName)
        {
            layerNames[layer] = layerName;
        }

        // -1 when no layer has that name, as in the engine.
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < layerNames.Length; i++)
            {
                if (layerNames[i] == layerName) return i;
            }
            return -1;
        }

        // An empty string for a layer without a name, as in the engine.
        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= layerNames.Length) return "";
            return layerNames[layer] ?? "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
