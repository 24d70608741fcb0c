// Stand-in for the Unity engine, not Unity: the engine's own components and assets that the
// project calls. Nothing is drawn or simulated; each keeps the state its callers set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Holds integer parameters and the state it last went to.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private string state;

        public void SetInteger(string name, int value) => this.integers[name] = value;
        public int GetInteger(string name) => this.integers.GetValueOrDefault(name);
        public void CrossFade(string stateName, float transitionDuration) => this.state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = this.state };
    }

    /// <summary>The state an Animator is in.</summary>
    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name) => this.name == name;
    }

    /// <summary>An emitter: its particle cap and whether it plays. No particle is simulated.</summary>
    public class ParticleSystem : Component
    {
        public int maxParticles = 1000;

        public bool isPlaying { get; private set; }
        public void Play() => this.isPlaying = true;
        public void Stop() => this.isPlaying = false;
        public void Clear() { }
    }

    /// <summary>Draws its object. isVisible stays true until the host says no camera sees it.</summary>
    public class Renderer : Behaviour
    {
        public bool isVisible { get; set; } = true;
    }

    /// <summary>A trail behind its object; time is how long its points last. None is kept.</summary>
    public class TrailRenderer : Renderer
    {
        public float time = 5f;

        public void Clear() { }
    }

    /// <summary>A shader and named colour properties; color is "_Color".</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = new Color(1f, 1f, 1f) };
        public Shader shader;

        public Material(Shader shader) => this.shader = shader;

        public Color color
        {
            get => this.colors["_Color"];
            set => this.colors["_Color"] = value;
        }

        public bool HasProperty(string name) => this.colors.ContainsKey(name);
        public void SetColor(string name, Color value) => this.colors[name] = value;
    }

    /// <summary>A shader, known by name. The stand-in has every named shader that is asked for.</summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (!shaders.TryGetValue(name, out Shader shader))
                shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    /// <summary>A contact, handed by the host to OnCollisionEnter and OnCollisionExit.</summary>
    public class Collision
    {
        public Collision(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    /// <summary>Adding the component also adds the one it requires, when missing.</summary>
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }

    /// <summary>Marks a script that also updates in the editor; the stand-in has no editor.</summary>
    public class ExecuteInEditMode : Attribute
    {
    }
}
