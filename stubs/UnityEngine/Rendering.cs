// Stand-in for the Unity engine (UnityEngine): cameras, and the rendering and media types, kept as
// state only (nothing is drawn or played).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        static readonly List<Camera> _cameras = new List<Camera>();
        public Camera() { _cameras.Add(this); }
        internal static void Reset() { _cameras.Clear(); }
        static IEnumerable<Camera> Live() { return _cameras.Where(c => !c.destroyed && c.gameObject != null && c.isActiveAndEnabled); }
        public static Camera main { get { return Live().FirstOrDefault(c => c.tag == "MainCamera"); } }
        public static Camera[] allCameras { get { return Live().ToArray(); } }

        /// <summary>
        /// Ignores the camera's rotation and always works as orthographic, and returns v.z as the
        /// world z; Unity uses the full transform and projection, with z measured from the camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize * 2, w = h * aspect;
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * w, p.y + (v.y - 0.5f) * h, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
    }

    public class Texture { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material
    {
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture t) { _textures[name] = t; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class ParticleSystem : Component
    {
        bool _playing, _paused;
        Particle[] _particles = new Particle[0];
        EmissionModule _emission = new EmissionModule();
        VelocityOverLifetimeModule _velocity = new VelocityOverLifetimeModule();
        public bool isPlaying { get { return _playing; } }
        public bool isPaused { get { return _paused; } }
        public bool isStopped { get { return !_playing && !_paused; } }
        public int particleCount { get { return _particles.Length; } }
        public EmissionModule emission { get { return _emission; } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return _velocity; } }
        /// <summary>
        /// Only sets flags: no particles are emitted, so particleCount changes only through
        /// SetParticles, unlike Unity.
        /// </summary>
        public void Play() { _playing = true; _paused = false; }
        public void Stop(bool withChildren = true) { _playing = false; _paused = false; }
        public void Pause() { _paused = _playing; _playing = false; }
        public bool IsAlive() { return _playing || _paused; }
        public int GetParticles(Particle[] ps) { int n = Math.Min(ps.Length, _particles.Length); Array.Copy(_particles, ps, n); return n; }
        public void SetParticles(Particle[] ps, int count) { _particles = ps.Take(count).ToArray(); }

        public struct Particle
        {
            public Color32 startColor;
            public Vector3 position;
        }

        // Unity's modules are structs that write through to the system; classes do the same here.
        public class EmissionModule { public bool enabled = true; }
        public class VelocityOverLifetimeModule { public MinMaxCurve y = new MinMaxCurve(); }
        public struct MinMaxCurve
        {
            public float constantMax;
            public MinMaxCurve(float v) { constantMax = v; }
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// Casts without clamping or rounding, so a channel above 1 wraps, unlike Unity, which
        /// clamps each channel to 0..1 and rounds.
        /// </summary>
        public static implicit operator Color32(Color c) { return new Color32((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255)); }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public class WWWForm
    {
        public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string name, string value) { fields[name] = value; }
        public void AddField(string name, int value) { fields[name] = value.ToString(); }
    }

    // No network here: the request is done at once with its error set.
    public class WWW : IDisposable
    {
        public readonly string url;
        public WWW(string url, WWWForm form = null) { this.url = url; }
        public bool isDone { get { return true; } }
        public string error { get { return "no network"; } }
        public string text { get { return ""; } }
        public void Dispose() { }
    }
}
