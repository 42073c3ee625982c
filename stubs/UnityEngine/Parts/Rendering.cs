// Stand-in for Unity's rendering parts (cameras, lights, renderers, materials, textures and the
// render and quality settings), not Unity's own code: nothing is drawn; members hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;
        public int cullingMask = -1;

        /// <summary>
        /// The first enabled camera, on an active object, tagged MainCamera; null if there is none.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// Draws nothing, but sends the camera object's OnPreRender and OnPostRender messages.
        /// </summary>
        public void Render()
        {
            gameObject.SendMessage("OnPreRender");
            gameObject.SendMessage("OnPostRender");
        }

        /// <summary>Nothing is baked here; the cubemap keeps its contents.</summary>
        public bool RenderToCubemap(Cubemap cubemap) { return cubemap != null; }

        /// <summary>Nothing is drawn here, so the shader is not kept.</summary>
        public void SetReplacementShader(Shader shader, string replacementTag) { }
    }

    public enum LightShadows { None, Hard }

    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.None;
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] _materials = new Material[0];

        /// <summary>A copy of the renderer's array; the materials themselves are shared.</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>Setting it leaves the renderer with that one material.</summary>
        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        /// <summary>
        /// The renderer's own copy of its first material, made from the shared one on first use, so
        /// changes to it reach no other renderer.
        /// </summary>
        public Material material
        {
            get
            {
                if (_materials.Length > 0 && _materials[0] != null && _materials[0].owner != this)
                {
                    _materials[0] = new Material(_materials[0]);
                    _materials[0].owner = this;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name, the same object each time.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                shaders[name] = shader;
            }
            return shader;
        }
    }

    /// <summary>
    /// Keeps the shader, and the textures, floats, colours, vectors and keywords set on it by name.
    /// </summary>
    public class Material : Object
    {
        public Shader shader;
        /// <summary>The renderer this copy was made for by Renderer.material, if any.</summary>
        internal Renderer owner;
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            textures = new Dictionary<string, Texture>(source.textures);
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            keywords = new HashSet<string>(source.keywords);
        }

        /// <summary>The "_Color" colour, white until set.</summary>
        public Color color
        {
            get { return colors.ContainsKey("_Color") ? colors["_Color"] : Color.white; }
            set { colors["_Color"] = value; }
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Cubemap : Texture { }

    public class RenderTexture : Texture
    {
        public int width;
        public int height;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object { }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogEndDistance;
        public static float reflectionIntensity;
        public static Color ambientLight;
        public static Color ambientSkyColor;

        /// <summary>Back to a new scene's settings (EngineLoop.Reset).</summary>
        internal static void Reset()
        {
            fog = false;
            fogEndDistance = 300;
            reflectionIntensity = 1;
            ambientLight = ambientSkyColor = new Color(0.2f, 0.2f, 0.2f, 1);
        }

        static RenderSettings() { Reset(); }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
        private static int level;

        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }

        /// <summary>Back to the defaults (EngineLoop.Reset).</summary>
        internal static void Reset()
        {
            antiAliasing = 0;
            level = 0;
        }
    }
}
