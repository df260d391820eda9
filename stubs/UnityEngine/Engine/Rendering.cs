// Stand-in for Unity's renderers, meshes, materials, shaders and textures (Unity engine): data holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material m_SharedMaterial;
        [System.NonSerialized] private bool m_Instanced;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set
            {
                m_SharedMaterial = value;
                m_Instanced = false;
            }
        }

        /// <summary>Reading it gives this renderer its own copy of the shared material, once, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!m_Instanced && m_SharedMaterial != null)
                {
                    m_SharedMaterial = new Material(m_SharedMaterial);
                    m_SharedMaterial.name += " (Instance)";
                    m_Instanced = true;
                }
                return m_SharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public bool updateWhenOffscreen;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader(string name)
        {
            this.name = name;
        }

        /// <summary>Every name is taken to be a shader the build holds; one Shader per name.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader(name);
                s_Shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        private int m_RenderQueue = -1;

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_RenderQueue = source.m_RenderQueue;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        /// <summary>-1 means "use the shader's queue" (2000, geometry) as in Unity.</summary>
        public int renderQueue
        {
            get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; }
            set { m_RenderQueue = value; }
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }

        public Color GetColor(string name)
        {
            Color value;
            return m_Colors.TryGetValue(name, out value) ? value : Color.white;
        }

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture value;
            return m_Textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }

        public Vector2 GetTextureScale(string name)
        {
            Vector2 value;
            return m_Scales.TryGetValue(name, out value) ? value : Vector2.one;
        }
    }

    public sealed class ShaderVariantCollection : Object
    {
        private readonly List<ShaderVariant> m_Variants = new List<ShaderVariant>();
        private bool m_WarmedUp;

        public struct ShaderVariant
        {
            public Shader shader;
        }

        public bool isWarmedUp { get { return m_WarmedUp; } }

        public bool Add(ShaderVariant variant)
        {
            if (variant.shader == null || Contains(variant))
            {
                return false;
            }
            m_Variants.Add(variant);
            m_WarmedUp = false;
            return true;
        }

        public bool Contains(ShaderVariant variant)
        {
            foreach (ShaderVariant v in m_Variants)
            {
                if (v.shader != null && variant.shader != null && v.shader.name == variant.shader.name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Nothing to compile here; the collection only records that it was warmed up.</summary>
        public void WarmUp()
        {
            m_WarmedUp = true;
        }
    }
}
