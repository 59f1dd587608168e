// Stand-in for the Unity engine (UnityEngine): renderers (MeshRenderer, SkinnedMeshRenderer,
// LineRenderer) with their materials, Material with its property values kept, Shader, QualitySettings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

    public static class QualitySettings
    {
        public static BlendWeights blendWeights { get; set; } = BlendWeights.TwoBones;

        internal static void ResetState() { blendWeights = BlendWeights.TwoBones; }
    }

    public class Renderer : Component
    {
        bool rendererEnabled = true;
        Material[] shared = new Material[0];

        public bool enabled
        {
            get { return rendererEnabled; }
            set { rendererEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // This renderer's own instance of its first material, made on first access.
        public Material material
        {
            get
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = OwnInstance(shared[0]);
                return shared[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                    if (shared[i] != null) shared[i] = OwnInstance(shared[i]);
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material OwnInstance(Material source)
        {
            if (source != null && ReferenceEquals(source.instanceOwner, this)) return source;
            Material instance;
            if (source == null)
            {
                instance = new Material(Shader.Find("Diffuse"));
            }
            else
            {
                instance = Instantiate(source);
                instance.name = source.name + " (Instance)";
            }
            instance.instanceOwner = this;
            return instance;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
        public bool updateWhenOffscreen { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
            else positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return index >= 0 && index < positions.Length ? positions[index] : Vector3.zero; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    // Property values are kept by name: floats and ints together, colours and vectors together
    // (as one kind in Unity), textures with their offset and scale.
    public class Material : Object
    {
        Shader materialShader;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        // The renderer that made this material as its own instance (Renderer.material).
        internal Renderer instanceOwner;

        Material() { }

        public Material(Shader shader) { materialShader = shader; }

        public Material(Material source)
        {
            materialShader = source.materialShader;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        // A copy made by Instantiate is nobody's instance until a renderer takes it as one.
        internal override void CopyEngineState(Object source, Cloner cloner) { instanceOwner = null; }

        public Shader shader
        {
            get { return materialShader; }
            set { materialShader = value; }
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

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public bool HasProperty(string propertyName)
        {
            // This answers only from values already set on this material, so a new
            // Material(shader) has no properties and its getters give the zero defaults below.
            // Unity answers HasProperty from the properties the shader declares, and an unset
            // property reads as the shader's default.
            return floats.ContainsKey(propertyName) || vectors.ContainsKey(propertyName) || textures.ContainsKey(propertyName)
                || offsets.ContainsKey(propertyName) || scales.ContainsKey(propertyName);
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float value) ? value : 0f; }
        public void SetInt(string propertyName, int value) { floats[propertyName] = value; }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
        public void SetColor(string propertyName, Color value) { vectors[propertyName] = value; }
        public Color GetColor(string propertyName) { return GetVector(propertyName); }
        public void SetVector(string propertyName, Vector4 value) { vectors[propertyName] = value; }
        public Vector4 GetVector(string propertyName) { return vectors.TryGetValue(propertyName, out Vector4 value) ? value : Vector4.zero; }
        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture value) ? value : null; }
        public void SetTextureOffset(string propertyName, Vector2 value) { offsets[propertyName] = value; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 value) ? value : Vector2.zero; }
        public void SetTextureScale(string propertyName, Vector2 value) { scales[propertyName] = value; }
        public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 value) ? value : Vector2.one; }
    }

    // The stand-in has every shader: Find gives one Shader object per name.
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        Shader() { }

        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                shaders[name] = shader;
            }
            return shader;
        }

        internal static void ResetState() { shaders.Clear(); }
    }
}
