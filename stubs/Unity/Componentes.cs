// Stand-in for Unity's engine components and assets (renderers, TextMesh, Animator, particles,
// colliders, camera, audio, canvas, UI): blank components holding the values the game sets, plus
// Animator states with the animation events the start registers. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Blank components and assets that mostly just hold the values the game assigns. Animator does
    /// more: Play hands its state to a MotorAnimacion component, which sends that state's
    /// registered Motor.EventosAnimacion events on later Updates as their times pass.
    /// </summary>
    public class Sprite : Object { }
    public class Texture : Object { public int width, height; }
    public enum TextureFormat { RGB24, ARGB32, RGBA32 }
    public class Texture2D : Texture
    {
        public Texture2D(int w, int h, TextureFormat f = TextureFormat.RGBA32, bool mip = false) { width = w; height = h; }
        /// <summary>
        /// Empty, so the texture stays blank; Unity's ReadPixels copies pixels from the active
        /// render target into the texture.
        /// </summary>
        public void ReadPixels(Rect r, int x, int y) { }
        public void Apply() { }
        /// <summary>A blank picture: an 8-byte PNG signature and nothing drawn (there is no renderer).</summary>
        public byte[] EncodeToPNG() => new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material m) { color = m.color; mainTexture = m.mainTexture; }
    }
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string texto) => text = texto;
    }
    public class AudioClip : Object { public float length; }
    public struct Keyframe { public float time, value; public Keyframe(float t, float v) { time = t; value = v; } }
    /// <summary>Keys joined by straight lines (Unity eases them; a trail's arc needs no more).</summary>
    public class AnimationCurve
    {
        readonly List<Keyframe> claves = new List<Keyframe>();
        public AnimationCurve(params Keyframe[] k) => claves.AddRange(k);
        public Keyframe[] keys => claves.ToArray();
        public int AddKey(float t, float v) { claves.Add(new Keyframe(t, v)); claves.Sort((a, b) => a.time.CompareTo(b.time)); return claves.FindIndex(k => k.time == t); }
        public void RemoveKey(int i) => claves.RemoveAt(i);
        public float Evaluate(float t)
        {
            if (claves.Count == 0) return 0;
            if (t <= claves[0].time) return claves[0].value;
            for (int i = 1; i < claves.Count; i++)
                if (t <= claves[i].time)
                    return Mathf.Lerp(claves[i - 1].value, claves[i].value, (t - claves[i - 1].time) / (claves[i].time - claves[i - 1].time));
            return claves[claves.Count - 1].value;
        }
    }
    /// <summary>
    /// Gives the name's length, not a layer index; Unity returns the named layer's index, or -1.
    /// </summary>
    public static class LayerMask { public static int NameToLayer(string n) => n.Length; }
    public static class Gizmos { public static void DrawLine(Vector3 a, Vector3 b) { } public static void DrawCube(Vector3 a, Vector3 b) { } }
    public static class GUILayout { public static void BeginVertical() { } public static void EndVertical() { } }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        Material[] mats = { new Material() };
        /// <summary>
        /// Returns the stored material as is; Unity's material getter first swaps in a copy owned
        /// by this renderer.
        /// </summary>
        public Material material { get => mats[0]; set => mats[0] = value; }
        public Material[] materials { get => mats; set => mats = value; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class MeshRenderer : Renderer { }

    /// <summary>A text on screen: the start's `show` prints it while its object is active.</summary>
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public struct AnimatorStateInfo
    {
        internal string estado;
        public bool IsName(string n) => estado == n;
    }

    /// <summary>Holds the current state; Play fires the animation events the start registered for that state.</summary>
    public class Animator : Behaviour
    {
        string estado = "normal";
        public void Play(string nombre) => Play(nombre, -1, 0);
        public void Play(string nombre, int capa, float t = 0)
        {
            estado = nombre;
            gameObject.GetComponent<MotorAnimacion>().Empezar(nombre);
        }
        public void Rebind() { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int capa) => new AnimatorStateInfo { estado = estado };
        internal void Volver(string de) { if (estado == de) estado = "normal"; }
    }

    /// <summary>Runs a state's registered events on the clock (the engine's animation playback).</summary>
    class MotorAnimacion : MonoBehaviour
    {
        string estado;
        float inicio;
        int siguiente;
        internal void Empezar(string e) { estado = e; inicio = Time.time; siguiente = 0; }
        void Update()
        {
            if (estado == null || !Motor.EventosAnimacion.TryGetValue(estado, out var eventos)) return;
            var orden = eventos.OrderBy(x => x.t).ToList();
            while (siguiente < orden.Count && Time.time - inicio >= orden[siguiente].t - 1e-4f)
            {
                var e = orden[siguiente++];
                var destino = e.receptor == null ? gameObject : GameObject.Find(e.receptor);
                if (destino != null) destino.SendMessage(e.metodo, e.valor);
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop(bool hijos = true) => isPlaying = false;
        public void Emit(int n) { }
        public void Clear() { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>Size of the hit area around the object's position (scaled by the object's scale).</summary>
        public Vector3 size = Vector3.one;
    }
    public class BoxCollider : Collider { }
    public class Collider2D : Collider { }
    public class BoxCollider2D : Collider2D { }
    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public Transform transform => gameObject.transform;
    }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Screen pixels map 1:1 to world units: the start places objects at their screen points.</summary>
    public class Camera : Behaviour
    {
        static Camera principal;
        public static Camera main
        {
            get
            {
                // Unity returns null when no camera is tagged MainCamera; this stub makes a tagged
                // "Main Camera" object, whose Camera GetComponent adds.
                if (!principal) principal = (GameObject.FindWithTag("MainCamera") ?? new GameObject("Main Camera") { tag = "MainCamera" }).GetComponent<Camera>();
                return principal;
            }
        }
        public float nearClipPlane = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;
        public int depth;
        public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, p.y, -1000), Vector3.forward);
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Vector3 ViewportToWorldPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour { public float matchWidthOrHeight; }
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Image : Graphic { public Sprite sprite; }
    public class Text : Graphic { public string text = ""; }
    public class Button : Behaviour { }
}

namespace UnityEngine.Events { }

namespace UnityEngine.SocialPlatforms.Impl { }

namespace UnityEngine.SceneManagement { }
