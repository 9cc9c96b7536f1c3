// Stand-in for the Unity engine's core (UnityEngine.Object, GameObject, Component, MonoBehaviour,
// Transform) and its player loop on a simulated clock. Not Unity: only the members the game's
// scripts use, written for this project so that src/ runs without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game's scripts on a simulated clock. A new GameObject joins Motor.Objetos and a
    /// MonoBehaviour joins Motor's script list. Each Motor.Frame advances Time by Paso, then runs
    /// Start, Update, OnGUI, Invoke timers, coroutines and due destroys over those lists. Awake and
    /// OnEnable run as soon as a script is added to an active object. While CargarEscena is
    /// building a scene, it holds them back until the scene is built. Equality treats a destroyed
    /// Object as null.
    /// </summary>
    public class Object
    {
        internal bool destruido;
        string nombre;
        public virtual string name { get => nombre; set => nombre = value; }

        static bool Vivo(Object o) => !ReferenceEquals(o, null) && !o.destruido;
        public static implicit operator bool(Object o) => Vivo(o);
        public static bool operator ==(Object a, Object b) => (!Vivo(a) || !Vivo(b)) ? (!Vivo(a) && !Vivo(b)) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && !Vivo(this));
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object o, float t = 0f) => Motor.Destruir(o, t);

        public static T Instantiate<T>(T original) where T : Object => (T)Motor.Clonar(original, null);
        public static Object Instantiate(Object original, Vector3 posicion, Quaternion rotacion)
        {
            // The rotation argument is ignored, unlike Unity, which gives the copy that rotation.
            var copia = Motor.Clonar(original, null);
            Motor.ObjetoDe(copia).transform.position = posicion;
            return copia;
        }
        public static T Instantiate<T>(T original, Transform padre) where T : Object => (T)Motor.Clonar(original, padre);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        bool activo = true;
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;
        /// <summary>A blank object made for a name no scene object has (scene art that is not written).</summary>
        internal bool marcador;

        public GameObject() : this("New Game Object") { }
        public GameObject(string nombre)
        {
            name = nombre;
            transform = new Transform();
            transform.Enganchar(this);
            componentes.Add(transform);
            Motor.Objetos.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activo;
        public bool activeInHierarchy => activo && !destruido && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool valor)
        {
            if (activo == valor) return;
            bool antes = activeInHierarchy;
            activo = valor;
            if (antes != activeInHierarchy) Motor.CambioActivo(this, activeInHierarchy);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type tipo)
        {
            foreach (var c in componentes) if (tipo.IsInstanceOfType(c) && !c.destruido) return c;
            // Unity returns null for a missing component; here a missing engine or plugin
            // component type is added blank and returned.
            if (Motor.EsDelMotor(tipo) && !destruido) return AddComponent(tipo);
            return null;
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
        public Component GetComponentInChildren(Type tipo)
        {
            // Inactive children are searched too; Unity's GetComponentInChildren without
            // includeInactive skips components on inactive objects.
            var c = Arbol(false).SelectMany(g => g.componentes).FirstOrDefault(x => tipo.IsInstanceOfType(x) && !x.destruido);
            return c ?? GetComponent(tipo);
        }
        public T[] GetComponentsInChildren<T>(bool inactivos = false) =>
            Arbol(!inactivos).SelectMany(g => g.componentes).Where(c => !c.destruido).OfType<T>().ToArray();
        public T[] GetComponents<T>() => componentes.Where(c => !c.destruido).OfType<T>().ToArray();

        internal IEnumerable<GameObject> Arbol(bool soloActivos)
        {
            if (soloActivos && !activeInHierarchy) yield break;
            yield return this;
            foreach (var hijo in transform.hijos.ToList())
                foreach (var g in hijo.gameObject.Arbol(soloActivos)) yield return g;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type tipo)
        {
            var c = (Component)Activator.CreateInstance(tipo, true);
            c.Enganchar(this);
            componentes.Add(c);
            Motor.Registrar(c);
            return c;
        }

        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// The options argument is ignored, so a message nobody handles is dropped silently; Unity
        /// with RequireReceiver logs an error.
        /// </summary>
        public void SendMessage(string metodo, object valor = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => Motor.Mensaje(this, metodo, valor);

        /// <summary>The active object of that name; null for an existing inactive one; a blank placeholder for a name nothing has.</summary>
        public static GameObject Find(string nombre)
        {
            if (nombre != null && nombre.Contains('/'))
            {
                var partes = nombre.Trim('/').Split('/');
                var raiz = Find(partes[0]);
                var t = raiz == null ? null : raiz.transform.Find(string.Join("/", partes.Skip(1)));
                return t == null ? null : t.gameObject;
            }
            // Unity's Find also returns null for a name no object has; only the placeholder from
            // Motor.Marcador differs.
            var vivos = Motor.Objetos.Where(g => !g.destruido && g.name == nombre).ToList();
            var activo = vivos.FirstOrDefault(g => g.activeInHierarchy);
            if (activo != null || vivos.Count > 0) return activo;
            return Motor.Marcador(nombre);
        }
        /// <summary>
        /// Any tag string is accepted and an unknown one gives null; Unity throws for a tag that is
        /// not defined.
        /// </summary>
        public static GameObject FindWithTag(string t) => FindGameObjectsWithTag(t).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string t) => FindWithTag(t);
        public static GameObject[] FindGameObjectsWithTag(string t) =>
            Motor.Objetos.Where(g => g.activeInHierarchy && g.tag == t).ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        GameObject objeto;
        internal virtual void Enganchar(GameObject g) => objeto = g;
        public GameObject gameObject => objeto;
        public Transform transform => objeto?.transform;
        public override string name { get => objeto?.name; set { if (objeto != null) objeto.name = value; } }
        public string tag { get => objeto.tag; set => objeto.tag = value; }
        public T GetComponent<T>() => objeto.GetComponent<T>();
        public Component GetComponent(Type t) => objeto.GetComponent(t);
        public T GetComponentInChildren<T>() => objeto.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool inactivos = false) => objeto.GetComponentsInChildren<T>(inactivos);
        public T[] GetComponents<T>() => objeto.GetComponents<T>();
        public bool CompareTag(string t) => objeto.CompareTag(t);
        public void SendMessage(string metodo, object valor = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => objeto.SendMessage(metodo, valor);
    }

    public class Behaviour : Component
    {
        bool habilitado = true;
        public bool enabled
        {
            get => habilitado;
            set
            {
                if (habilitado == value) return;
                habilitado = value;
                if (this is MonoBehaviour m && gameObject != null && gameObject.activeInHierarchy && m.despierto)
                    Motor.Llamar(m, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool despierto, iniciado;
        internal List<Motor.Tarea> tareas = new List<Motor.Tarea>();

        public void Invoke(string metodo, float tiempo) => tareas.Add(new Motor.Tarea { metodo = metodo, cuando = Time.time + tiempo, cada = -1 });
        public void InvokeRepeating(string metodo, float tiempo, float cada) => tareas.Add(new Motor.Tarea { metodo = metodo, cuando = Time.time + tiempo, cada = cada });
        public void CancelInvoke(string metodo) => tareas.RemoveAll(t => t.metodo == metodo && t.rutina == null);
        public void CancelInvoke() => tareas.RemoveAll(t => t.rutina == null);

        public Coroutine StartCoroutine(IEnumerator rutina)
        {
            var t = new Motor.Tarea { rutina = rutina, cuando = Time.time };
            tareas.Add(t);
            Motor.Avanzar(this, t);
            return new Coroutine { tarea = t };
        }
        public Coroutine StartCoroutine(string metodo) => StartCoroutine((IEnumerator)Motor.Llamar(this, metodo));
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> hijos = new List<Transform>();
        Transform padre;
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => padre; set => SetParent(value); }
        public int childCount => hijos.Count;
        public Transform GetChild(int i) => hijos[i];
        public IEnumerator GetEnumerator() => hijos.ToList().GetEnumerator();

        public Vector3 lossyScale => padre == null ? localScale : Vector3.Scale(padre.lossyScale, localScale);
        public Vector3 position
        {
            // Rotation plays no part in position here, while Unity rotates the local offset by the
            // parent's rotation.
            get => padre == null ? localPosition : padre.position + Vector3.Scale(padre.lossyScale, localPosition);
            set
            {
                if (padre == null) { localPosition = value; return; }
                var e = padre.lossyScale; var d = value - padre.position;
                localPosition = new Vector3(e.x == 0 ? 0 : d.x / e.x, e.y == 0 ? 0 : d.y / e.y, e.z == 0 ? 0 : d.z / e.z);
            }
        }
        /// <summary>
        /// Reads and writes the local rotation; Unity's eulerAngles is the world rotation, so the
        /// two agree only without a rotated parent.
        /// </summary>
        public Vector3 eulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool mantenerMundo)
        {
            var pos = position;
            bool antes = gameObject.activeInHierarchy;
            padre?.hijos.Remove(this);
            padre = p;
            p?.hijos.Add(this);
            if (mantenerMundo) position = pos;
            if (antes != gameObject.activeInHierarchy) Motor.CambioActivo(gameObject, !antes);
        }

        public Transform Find(string nombre)
        {
            var partes = nombre.Split('/');
            var t = this;
            foreach (var p in partes)
            {
                var hijo = t.hijos.FirstOrDefault(h => h.name == p && !h.destruido);
                if (hijo == null)
                {
                    if (t.hijos.Any(h => h.name == p)) return null;
                    // Unity's Transform.Find returns null for a missing child; here a placeholder
                    // child of that name is made and attached.
                    hijo = Motor.Marcador(p).transform;
                    hijo.SetParent(t, false);
                }
                t = hijo;
            }
            return t;
        }
        /// <summary>
        /// Adds the offset to localPosition as is; Unity's Translate moves along the object's own
        /// axes in world units, so results differ for a rotated object or one under a scaled
        /// parent.
        /// </summary>
        public void Translate(Vector3 d) => localPosition += d;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    }

    public class Coroutine : YieldInstruction { internal Motor.Tarea tarea; }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float segundos; public WaitForSeconds(float s) => segundos = s; }
    public class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// The player loop on a simulated clock: Awake/OnEnable/Start/Update/OnGUI, Invoke, coroutines,
    /// Destroy, SendMessage, scenes registered by the start, prefabs and animation events.
    /// </summary>
    public static class Motor
    {
        internal class Tarea
        {
            public string metodo;
            public IEnumerator rutina;
            public float cuando, cada;
            public bool finDeFrame;
            public WWW esperando;
            public IEnumerator anidada;
        }

        internal static readonly List<GameObject> Objetos = new List<GameObject>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<(Object obj, float cuando)> destrucciones = new List<(Object, float)>();
        static readonly Dictionary<string, Action> escenas = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, List<(float t, string metodo, object valor, string receptor)>> EventosAnimacion = new Dictionary<string, List<(float, string, object, string)>>();
        static bool cargando;
        public static bool Terminado;
        public static string EscenaActual = "";
        /// <summary>Simulated length of one frame.</summary>
        public static float Paso = 0.02f;

        static readonly HashSet<string> espaciosMotor = new HashSet<string> { "UnityEngine", "UnityEngine.UI", "DigitalRuby.LightningBolt" };
        internal static bool EsDelMotor(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(MonoBehaviour) && t != typeof(Transform)
            && (espaciosMotor.Contains(t.Namespace ?? "") || t.GetCustomAttribute<ComponenteDePluginAttribute>() != null);

        public static void RegistrarEscena(string nombre, Action construir) => escenas[nombre] = construir;
        public static void RegistrarPrefab(string ruta, GameObject plantilla)
        {
            plantilla.SetActive(false);
            Objetos.Remove(plantilla);
            foreach (var g in plantilla.Arbol(false)) Objetos.Remove(g);
            Prefabs[ruta] = plantilla;
        }
        /// <summary>An animation event: after <paramref name="t"/> seconds of state <paramref name="estado"/>, SendMessage(metodo, valor)
        /// to the animated object, or to the object named <paramref name="receptor"/>.</summary>
        public static void RegistrarEvento(string estado, float t, string metodo, object valor = null, string receptor = null)
        {
            if (!EventosAnimacion.TryGetValue(estado, out var l)) EventosAnimacion[estado] = l = new List<(float, string, object, string)>();
            if (!l.Contains((t, metodo, valor, receptor))) l.Add((t, metodo, valor, receptor));
        }

        internal static GameObject Marcador(string nombre)
        {
            var g = new GameObject(nombre) { marcador = true };
            return g;
        }

        /// <summary>Destroys the current scene's objects and builds the one registered under that name.</summary>
        public static void CargarEscena(string nombre)
        {
            if (!escenas.TryGetValue(nombre, out var construir))
            {
                Debug.Log("Scene '" + nombre + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var g in Objetos.ToList()) DestruirYa(g);
            Objetos.Clear(); scripts.Clear(); destrucciones.Clear();
            EscenaActual = nombre;
            cargando = true;
            try { construir(); }
            finally { cargando = false; }
            foreach (var m in scripts.ToList()) if (m.gameObject.activeInHierarchy && !m.despierto) Despertar(m);
        }

        internal static void Registrar(Component c)
        {
            if (c is not MonoBehaviour m) return;
            scripts.Add(m);
            if (!cargando && m.gameObject.activeInHierarchy) Despertar(m);
        }

        static void Despertar(MonoBehaviour m)
        {
            m.despierto = true;
            Llamar(m, "Awake");
            if (m.enabled && !m.destruido) Llamar(m, "OnEnable");
        }

        internal static void CambioActivo(GameObject g, bool activo)
        {
            foreach (var h in g.Arbol(false).ToList())
                if (h == g || h.activeSelf)
                    foreach (var m in h.componentes.OfType<MonoBehaviour>().ToList())
                    {
                        if (activo && !m.despierto) { if (!cargando) Despertar(m); }
                        else if (m.despierto && m.enabled) Llamar(m, activo ? "OnEnable" : "OnDisable");
                    }
        }

        static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Metodo(Type t, string nombre)
        {
            if (metodos.TryGetValue((t, nombre), out var mi)) return mi;
            for (var tt = t; tt != null && mi == null; tt = tt.BaseType)
                mi = tt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                       .Where(x => x.Name == nombre && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return metodos[(t, nombre)] = mi;
        }

        /// <summary>Calls a message method by name (Unity's magic methods, Invoke, SendMessage).</summary>
        internal static object Llamar(object m, string nombre, object valor = null)
        {
            var mi = Metodo(m.GetType(), nombre);
            if (mi == null) return null;
            var ps = mi.GetParameters();
            try { return mi.Invoke(m, ps.Length == 0 ? null : new[] { valor ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Mensaje(GameObject g, string metodo, object valor)
        {
            foreach (var c in g.componentes.OfType<MonoBehaviour>().ToList())
                if (!c.destruido) Llamar(c, metodo, valor);
        }

        static bool Vive(MonoBehaviour m) => !m.destruido && m.gameObject != null && !m.gameObject.destruido && m.gameObject.activeInHierarchy;

        /// <summary>Runs one frame: Start for new scripts, Update, OnGUI, Invoke timers, coroutines, destroys.</summary>
        public static void Frame()
        {
            Time.Avanzar(Paso);
            Input.InicioFrame();
            // Unity's FixedUpdate and LateUpdate have no counterpart in this loop.
            foreach (var m in scripts.ToList())
                if (!m.iniciado && m.despierto && m.enabled && Vive(m)) { m.iniciado = true; Llamar(m, "Start"); }
            foreach (var m in scripts.ToList())
                if (m.iniciado && m.enabled && Vive(m)) Llamar(m, "Update");
            foreach (var m in scripts.ToList())
                if (m.iniciado && m.enabled && Vive(m)) Llamar(m, "OnGUI");
            foreach (var m in scripts.ToList()) Tareas(m, false);
            foreach (var m in scripts.ToList()) Tareas(m, true);
            foreach (var d in destrucciones.ToList())
                if (d.cuando <= Time.time) { destrucciones.Remove(d); DestruirYa(d.obj); }
        }

        static void Tareas(MonoBehaviour m, bool finDeFrame)
        {
            if (m.destruido || (m.gameObject != null && m.gameObject.destruido)) { m.tareas.Clear(); return; }
            bool activo = m.gameObject.activeInHierarchy;
            foreach (var t in m.tareas.ToList())
            {
                if (!m.tareas.Contains(t)) continue;
                if (t.rutina == null)
                {
                    if (finDeFrame || !activo || t.cuando > Time.time + 1e-4f) continue;
                    if (t.cada < 0) m.tareas.Remove(t); else t.cuando += Math.Max(t.cada, Paso);
                    Llamar(m, t.metodo);
                }
                else if (activo && t.finDeFrame == finDeFrame && t.cuando <= Time.time + 1e-4f && (t.esperando == null || t.esperando.isDone))
                    Avanzar(m, t);
            }
        }

        internal static void Avanzar(MonoBehaviour m, Tarea t)
        {
            t.esperando = null; t.finDeFrame = false;
            object actual;
            try
            {
                var r = t.anidada ?? t.rutina;
                if (!r.MoveNext())
                {
                    if (t.anidada != null) { t.anidada = null; Avanzar(m, t); return; }
                    m.tareas.Remove(t); return;
                }
                actual = r.Current;
            }
            catch (Exception e) { Debug.LogException(e); m.tareas.Remove(t); return; }
            switch (actual)
            {
                case WaitForSeconds w: t.cuando = Time.time + w.segundos; break;
                case WaitForEndOfFrame _: t.finDeFrame = true; t.cuando = Time.time; break;
                case WWW w: t.esperando = w; t.cuando = Time.time; break;
                // Resumes one frame later rather than when the yielded coroutine ends, as Unity
                // does.
                case Coroutine c: t.cuando = Time.time + Paso; break;
                case IEnumerator e when t.anidada == null: t.anidada = e; t.cuando = Time.time; break;
                default: t.cuando = Time.time + Paso / 2; break;
            }
        }

        internal static void Destruir(Object o, float t)
        {
            if (ReferenceEquals(o, null)) return;
            destrucciones.Add((o, Time.time + t));
        }

        internal static void DestruirYa(Object o)
        {
            if (ReferenceEquals(o, null) || o.destruido) return;
            if (o is GameObject g)
            {
                foreach (var h in g.transform.hijos.ToList()) DestruirYa(h.gameObject);
                foreach (var c in g.componentes.ToList()) DestruirYa(c);
                g.destruido = true;
                g.transform.parent?.hijos.Remove(g.transform);
                Objetos.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    if (m.despierto && m.enabled && c.gameObject.activeInHierarchy) Llamar(m, "OnDisable");
                    if (m.despierto) Llamar(m, "OnDestroy");
                    m.tareas.Clear();
                    scripts.Remove(m);
                }
                c.destruido = true;
                c.gameObject?.componentes.Remove(c);
            }
            else o.destruido = true;
        }

        internal static GameObject ObjetoDe(Object o) => o is GameObject g ? g : (o as Component)?.gameObject;

        /// <summary>Instantiate: copies the object's tree and its components, pointing references inside the tree at the copies.</summary>
        internal static Object Clonar(Object original, Transform padre)
        {
            var g = ObjetoDe(original);
            if (g == null) return original;
            var mapa = new Dictionary<object, object>();
            bool antes = cargando;
            cargando = true;
            var copia = Copiar(g, mapa, g.name + "(Clone)");
            cargando = antes;
            foreach (var c in mapa.Values.OfType<Component>())
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.DeclaringType.Namespace == null || EsDelMotor(f.DeclaringType)))
                {
                    var v = f.GetValue(c);
                    if (v != null && !(v is Transform && c is Transform) && mapa.TryGetValue(v, out var nuevo)) f.SetValue(c, nuevo);
                }
            if (padre != null) copia.transform.SetParent(padre, false);
            if (copia.activeInHierarchy && !cargando)
                foreach (var m in copia.GetComponentsInChildren<MonoBehaviour>()) if (!m.despierto) Despertar(m);
            return original is GameObject ? copia : mapa[original] as Object;
        }

        static GameObject Copiar(GameObject g, Dictionary<object, object> mapa, string nombre)
        {
            var n = new GameObject(nombre) { tag = g.tag, layer = g.layer };
            if (!g.activeSelf) n.SetActive(false);
            mapa[g] = n; mapa[g.transform] = n.transform;
            n.transform.localPosition = g.transform.localPosition;
            n.transform.localScale = g.transform.localScale;
            n.transform.localRotation = g.transform.localRotation;
            foreach (var c in g.componentes.Where(c => !(c is Transform)))
            {
                var nc = (Component)Clon.Invoke(c, null);
                if (nc is MonoBehaviour m) { m.despierto = m.iniciado = false; m.tareas = new List<Tarea>(); }
                nc.Enganchar(n);
                n.componentes.Add(nc);
                mapa[c] = nc;
                if (nc is MonoBehaviour) scripts.Add((MonoBehaviour)nc);
            }
            foreach (var h in g.transform.hijos)
                Copiar(h.gameObject, mapa, h.name).transform.SetParent(n.transform, false);
            return n;
        }
        static readonly MethodInfo Clon = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Runs frames for that many simulated seconds.</summary>
        public static void Esperar(float segundos)
        {
            float fin = Time.time + segundos;
            while (Time.time < fin - 1e-4f && !Terminado) Frame();
        }

        /// <summary>The app sent to background (true) or back (false).</summary>
        public static void Pausa(bool pausa)
        {
            foreach (var m in scripts.ToList()) if (m.despierto) { Llamar(m, "OnApplicationPause", pausa); Llamar(m, "OnApplicationFocus", !pausa); }
        }

        /// <summary>The app closes: OnApplicationQuit, then the start's loop ends.</summary>
        public static void Salir()
        {
            if (Terminado) return;
            Terminado = true;
            foreach (var m in scripts.ToList()) if (m.despierto) Llamar(m, "OnApplicationQuit");
        }

        public static IEnumerable<GameObject> Activos() => Objetos.Where(g => g.activeInHierarchy).ToList();
    }

    /// <summary>Marks a plugin component type that GetComponent adds blank when missing, as the engine's own.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ComponenteDePluginAttribute : Attribute { }
}
