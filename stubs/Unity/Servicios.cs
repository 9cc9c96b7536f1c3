// Stand-in for Unity's static services: Application, Screen, Time, Debug, PlayerPrefs (a file in a
// data folder), Resources (files under src/Resources, registered prefabs, blank art), Input and
// Physics (pointer state given by the start, hits against collider positions), the on-screen
// keyboard, WWW/WWWForm (real HTTP through a proxy setting), attributes and the Android bridge.
// Not Unity's code: only the members the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the Unity statics and types the game's scripts call, using environment settings,
    /// files in a data folder, a per-frame input queue and a real HTTP client, while Motor supplies
    /// the scene name, frame step, prefabs and active objects.
    /// </summary>
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, LinuxPlayer, WindowsPlayer }
    public enum SystemLanguage { Spanish, English, Unknown }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static string loadedLevelName => Motor.EscenaActual;
        /// <summary>From LANG, as the device's language: "es..." is Spanish.</summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("es") ? SystemLanguage.Spanish : SystemLanguage.English;
        /// <summary>The data folder: setting SOPA_DATOS, else ./datos.</summary>
        public static string persistentDataPath
        {
            get
            {
                var d = Environment.GetEnvironmentVariable("SOPA_DATOS") ?? Path.Combine(Environment.CurrentDirectory, "datos");
                Directory.CreateDirectory(d);
                return d;
            }
        }
        public static readonly List<string> UrlsAbiertas = new List<string>();
        /// <summary>
        /// Unity opens the URL in the device's browser; this stub only records it in UrlsAbiertas
        /// and prints it.
        /// </summary>
        public static void OpenURL(string url) { UrlsAbiertas.Add(url); Debug.Salida("[OpenURL] " + url); }
        public static void Quit() { Debug.Salida("[Quit]"); Motor.Salir(); }
        public static void LoadLevel(string nombre) => Motor.CargarEscena(nombre);
    }

    public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }
    public static class Screen
    {
        /// <summary>
        /// The size is fixed here; Unity reports the real screen resolution.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static SleepTimeout sleepTimeout;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime => Motor.Paso;
        internal static void Avanzar(float d) => time += d;
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the start prints them, tests may collect them.</summary>
        public static Action<string> Salida = s => Console.WriteLine(s);
        public static bool Detallado = Environment.GetEnvironmentVariable("SOPA_LOG") != "0";
        /// <summary>
        /// Log and LogWarning print nothing when SOPA_LOG is 0, and warnings come out as plain
        /// [log] lines; Unity always logs and keeps warnings apart.
        /// </summary>
        public static void Log(object o) { if (Detallado) Salida("[log] " + o); }
        public static void LogWarning(object o) => Log(o);
        public static void LogException(Exception e) => Salida("[exception] " + e);
    }

    /// <summary>Saved to PlayerPrefs.json in the data folder on every change, as a desktop build keeps them.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> datos;
        static string Fichero => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Datos => datos ??= File.Exists(Fichero)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Fichero)) : new Dictionary<string, string>();
        /// <summary>Forget the cached values (another data folder, or the file changed outside).</summary>
        public static void Recargar() => datos = null;
        public static string GetString(string k, string def = "") => Datos.TryGetValue(k, out var v) ? v : def;
        public static void SetString(string k, string v) { Datos[k] = v; Save(); }
        public static void Save() => File.WriteAllText(Fichero, JsonSerializer.Serialize(Datos));
    }

    public static class Resources
    {
        /// <summary>Folder of the shipped Resources (src/Resources copied beside the program).</summary>
        public static string Carpeta = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>How many sprites a LoadAll folder holds (art not written, counted by the start).</summary>
        public static readonly Dictionary<string, int> Cantidades = new Dictionary<string, int>();

        public static Object Load(string ruta) => Load(ruta, null);
        public static T Load<T>(string ruta) where T : Object => Load(ruta, typeof(T)) as T;
        public static Object Load(string ruta, Type tipo)
        {
            if (Motor.Prefabs.TryGetValue(ruta, out var prefab)) return prefab;
            var dir = Path.GetDirectoryName(Path.Combine(Carpeta, ruta));
            var f = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(ruta) + ".*").FirstOrDefault() : null;
            if (f != null && (tipo == null || tipo == typeof(TextAsset))) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(ruta) };
            // A texture or sprite comes back blank even when no file exists, whereas Unity returns
            // null for a missing asset.
            if (tipo == typeof(Texture2D)) return new Texture2D(1, 1) { name = Path.GetFileName(ruta) };
            if (tipo == typeof(Sprite)) return new Sprite { name = Path.GetFileName(ruta) };
            return null;
        }
        /// <summary>
        /// Unity loads every asset in the folder; this stub builds the names ruta_0 up to the count
        /// in Cantidades, so an unregistered folder gives an empty array.
        /// </summary>
        public static T[] LoadAll<T>(string ruta) where T : Object =>
            Enumerable.Range(0, Cantidades.TryGetValue(ruta, out var n) ? n : 0).Select(i => Load(ruta + "_" + i, typeof(T)) as T).ToArray();
    }

    public enum KeyCode { None, Escape, Return, Space, Backspace }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public TouchPhase phase; public Vector2 position; public int fingerId; }

    /// <summary>Pointer and keys as the start sets them; presses and releases reach the game one per frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled;
        public static Touch[] touches = new Touch[0];
        static bool pulsado, bajado, subido;
        static readonly Queue<(bool? pulsar, Vector3 pos, KeyCode tecla)> cola = new Queue<(bool?, Vector3, KeyCode)>();
        static readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();
        static GameObject bajoPuntero;

        public static void Pulsar(Vector3 p) => cola.Enqueue((true, p, KeyCode.None));
        public static void Mover(Vector3 p) => cola.Enqueue((null, p, KeyCode.None));
        public static void Soltar(Vector3 p) => cola.Enqueue((false, p, KeyCode.None));
        public static void Tecla(KeyCode k) => cola.Enqueue((null, mousePosition, k));
        public static bool Pendiente => cola.Count > 0;
        public static void Limpiar() { cola.Clear(); pulsado = bajado = subido = false; teclas.Clear(); bajoPuntero = null; }

        internal static void InicioFrame()
        {
            bajado = subido = false;
            teclas.Clear();
            if (cola.Count == 0) { if (pulsado && bajoPuntero) bajoPuntero.SendMessage("OnMouseDrag"); return; }
            var (pulsar, pos, tecla) = cola.Dequeue();
            mousePosition = pos;
            if (tecla != KeyCode.None) { teclas.Add(tecla); return; }
            if (pulsar == true)
            {
                pulsado = bajado = true;
                bajoPuntero = Physics.Raycast(Camera.main.ScreenPointToRay(pos), out var hit) ? hit.transform.gameObject : null;
                if (bajoPuntero) bajoPuntero.SendMessage("OnMouseDown");
            }
            else if (pulsar == false)
            {
                pulsado = false; subido = true;
                var g = bajoPuntero; bajoPuntero = null;
                if (g)
                {
                    g.SendMessage("OnMouseUp");
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(pos), out var hit) && hit.transform.gameObject == g) g.SendMessage("OnMouseUpAsButton");
                }
            }
            else if (pulsado && bajoPuntero) bajoPuntero.SendMessage("OnMouseDrag");
        }

        public static bool GetMouseButton(int b) => b == 0 && pulsado;
        public static bool GetMouseButtonUp(int b) => b == 0 && subido;
        public static bool GetKeyDown(KeyCode k) => teclas.Contains(k);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 o, Vector3 d) { origin = o; direction = d; }
    }
    public struct RaycastHit
    {
        public Transform transform;
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>Hits the active object whose collider area holds the point; among several, the smallest (the most specific).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            Collider mejor = null; float area = float.MaxValue;
            foreach (var g in Motor.Activos())
                foreach (var c in g.GetComponents<Collider>())
                {
                    if (!c.enabled) continue;
                    var p = g.transform.position; var e = g.transform.lossyScale;
                    float w = Math.Abs(c.size.x * e.x), h = Math.Abs(c.size.y * e.y);
                    // Only the ray origin's x and y are tested against a box of collider size
                    // times scale; direction, depth and rotation are ignored, unlike Unity's 3D
                    // cast, which reports the nearest hit.
                    if (Math.Abs(ray.origin.x - p.x) <= w / 2 && Math.Abs(ray.origin.y - p.y) <= h / 2 && w * h <= area)
                    { mejor = c; area = w * h; }
                }
            if (mejor == null) return false;
            hit = new RaycastHit { transform = mejor.transform, collider = mejor, point = new Vector3(ray.origin.x, ray.origin.y, mejor.transform.position.z) };
            return true;
        }
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumberPad }
    /// <summary>The on-screen keyboard: the start's `type` command writes into the open one and closes it.</summary>
    public class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard Abierto;
        public string text;
        public bool active = true, done;
        /// <summary>
        /// The keyboard type and the four flags are ignored.
        /// </summary>
        public static TouchScreenKeyboard Open(string texto, TouchScreenKeyboardType tipo = TouchScreenKeyboardType.Default, bool a = false, bool b = false, bool c = false, bool d = false)
            => Abierto = new TouchScreenKeyboard { text = texto ?? "" };
        public void Cerrar() { active = false; done = true; if (Abierto == this) Abierto = null; }
    }

    /// <summary>Real HTTP. The game's URLs stay as written; requests go through the proxy in the setting SOPA_SERVIDOR (default http://127.0.0.1:8080), where the server stand-in listens.</summary>
    public class WWW : IDisposable
    {
        static HttpClient cliente;
        static string proxyActual;
        readonly Task<HttpResponseMessage> peticion;
        string texto, fallo;
        byte[] datos;

        static HttpClient Cliente()
        {
            var proxy = Environment.GetEnvironmentVariable("SOPA_SERVIDOR") ?? "http://127.0.0.1:8080";
            if (cliente == null || proxy != proxyActual)
            {
                proxyActual = proxy;
                cliente = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true }) { Timeout = TimeSpan.FromSeconds(10) };
            }
            return cliente;
        }

        public WWW(string url) => peticion = Cliente().GetAsync(url);
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] cuerpo, Dictionary<string, string> cabeceras)
        {
            var m = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(cuerpo ?? new byte[0]) };
            foreach (var c in cabeceras ?? new Dictionary<string, string>())
                if (!m.Content.Headers.TryAddWithoutValidation(c.Key, c.Value)) m.Headers.TryAddWithoutValidation(c.Key, c.Value);
            peticion = Cliente().SendAsync(m);
        }

        /// <summary>The simulated clock waits for the reply: a request is done by the next frame.</summary>
        public bool isDone
        {
            get
            {
                if (datos != null || fallo != null) return true;
                try
                {
                    var r = peticion.GetAwaiter().GetResult();
                    datos = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    texto = Encoding.UTF8.GetString(datos);
                    if (!r.IsSuccessStatusCode) fallo = ((int)r.StatusCode) + " " + r.ReasonPhrase;
                }
                catch (Exception e) { fallo = e.GetBaseException().Message; texto = ""; datos = new byte[0]; }
                return true;
            }
        }
        public string text { get { _ = isDone; return texto; } }
        public byte[] bytes { get { _ = isDone; return datos; } }
        public string error { get { _ = isDone; return fallo; } }
        public void Dispose() { }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s ?? "");
    }

    public class WWWForm
    {
        readonly List<string> campos = new List<string>();
        public void AddField(string nombre, string valor) => campos.Add(WWW.EscapeURL(nombre) + "=" + WWW.EscapeURL(valor));
        public void AddField(string nombre, int valor) => AddField(nombre, valor.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", campos));
        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    /// <summary>The Android bridge: no Android here; calls are recorded, nothing is launched. startActivity (the
    /// share sheet) is printed, and the app goes to background and back as it does while the sheet is open.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Llamadas = new List<string>();
        protected readonly string clase;
        public AndroidJavaObject(string clase, params object[] args) => this.clase = clase;
        public void Call(string metodo, params object[] args)
        {
            Anotar(metodo, args);
            if (metodo != "startActivity") return;
            Debug.Salida("[android] " + Llamadas[Llamadas.Count - 1]);
            Motor.Pausa(true);
            Motor.Pausa(false);
        }
        public T Call<T>(string metodo, params object[] args) { Anotar(metodo, args); return Nuevo<T>(metodo); }
        public T CallStatic<T>(string metodo, params object[] args) { Anotar(metodo, args); return Nuevo<T>(metodo); }
        public T GetStatic<T>(string campo) => typeof(T) == typeof(string) ? (T)(object)(clase + "." + campo) : Nuevo<T>(campo);
        void Anotar(string metodo, object[] args)
        {
            var l = clase + "." + metodo + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.clase : a)) + ")";
            Llamadas.Add(l);
            Debug.Log("[android] " + l);
        }
        T Nuevo<T>(string de) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(clase + "." + de) : default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string c) : base(c) { } }
}
