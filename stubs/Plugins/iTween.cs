// Stand-in for the iTween asset-store plugin (tweening of position, scale, values and alpha driven
// by a Hashtable of named arguments). Not the vendor's code: written for this project from the
// game's calls, with only the members src/ uses. Each tween is a component added to its target;
// its Update advances on the engine stand-in's simulated clock (Time.deltaTime), after "delay",
// over "time" seconds (default 1), shaped by "easetype", and removes itself when done.
// Argument names are matched without regard to case ("easeType", "easetype", "EaseType").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring, easeInQuad, easeInSine, easeOutSine, easeInExpo, easeOutCubic }
    public enum LoopType { none, loop, pingPong }

    enum Clase { Mover, Escalar, Golpe, Valor, Fundido }

    /// <summary>Pairs of name and value into a Hashtable.</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs pairs of name and value");
        var h = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Lanzar(target, Clase.Mover, args);
    public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));
    public static void ScaleTo(GameObject target, Hashtable args) => Lanzar(target, Clase.Escalar, args);
    /// <summary>Shakes the scale by "amount", decaying, and returns it to where it was.</summary>
    public static void PunchScale(GameObject target, Hashtable args) => Lanzar(target, Clase.Golpe, args);
    /// <summary>Counts "from" to "to", calling "onupdate" by name with each value on "onupdatetarget" (default the target).</summary>
    public static void ValueTo(GameObject target, Hashtable args) => Lanzar(target, Clase.Valor, args);
    /// <summary>Takes the alpha of the target's renderers (and its children's) to "alpha".</summary>
    public static void FadeTo(GameObject target, Hashtable args) => Lanzar(target, Clase.Fundido, args);

    static void Lanzar(GameObject target, Clase clase, Hashtable args)
    {
        if (target == null) { Debug.LogWarning("iTween: no target"); return; }
        target.AddComponent<iTween>().PrepararTween(clase, args ?? new Hashtable());
    }

    // ---- one tween: the arguments are read when launched (callers reuse and change their Hashtable)

    Clase clase;
    float retraso, duracion = 1, transcurrido;
    EaseType curva = EaseType.linear;
    LoopType bucle = LoopType.none;
    bool local, empezado, hecho;
    object posicion, escala;                 // Vector3 or Transform
    float? x, y, z;
    Vector3 cantidad;
    float desdeValor, hastaValor, alfa;
    string alActualizar, alTerminar;
    GameObject objetivoActualizar, objetivoTerminar;
    object parametrosTerminar;
    Vector3 desde, hasta;
    List<(Material m, float a)> materiales;
    List<(SpriteRenderer s, float a)> sprites;

    static object Arg(Hashtable h, string nombre)
    {
        foreach (DictionaryEntry e in h)
            if (e.Key is string k && string.Equals(k, nombre, StringComparison.OrdinalIgnoreCase)) return e.Value;
        return null;
    }
    static float? Num(Hashtable h, string nombre) =>
        Arg(h, nombre) is IConvertible c && !(c is string s && !float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            ? Convert.ToSingle(c, CultureInfo.InvariantCulture) : (float?)null;

    void PrepararTween(Clase c, Hashtable h)
    {
        clase = c;
        retraso = Math.Max(0, Num(h, "delay") ?? 0);
        duracion = Math.Max(0, Num(h, "time") ?? 1);
        var e = Arg(h, "easetype");
        if (e is EaseType et) curva = et;
        else if (e is string es && Enum.TryParse(es, true, out EaseType ep)) curva = ep;
        var b = Arg(h, "looptype");
        if (b is LoopType lt) bucle = lt;
        else if (b is string bs && Enum.TryParse(bs, true, out LoopType lp)) bucle = lp;
        local = Arg(h, "islocal") is bool il && il;
        posicion = Arg(h, "position");
        escala = Arg(h, "scale");
        x = Num(h, "x"); y = Num(h, "y"); z = Num(h, "z");
        cantidad = Arg(h, "amount") is Vector3 a ? a : Vector3.zero;
        desdeValor = Num(h, "from") ?? 0;
        hastaValor = Num(h, "to") ?? 0;
        alfa = Num(h, "alpha") ?? 0;
        alActualizar = Arg(h, "onupdate") as string;
        alTerminar = Arg(h, "oncomplete") as string;
        objetivoActualizar = Arg(h, "onupdatetarget") as GameObject;
        objetivoTerminar = Arg(h, "oncompletetarget") as GameObject;
        parametrosTerminar = Arg(h, "oncompleteparams");
    }

    static Vector3 ComoVector(object o, bool enLocal, bool esEscala) => o switch
    {
        Vector3 v => v,
        Vector2 v => v,
        Transform t => esEscala ? t.localScale : (enLocal ? t.localPosition : t.position),
        _ => Vector3.zero
    };

    Vector3 PosicionActual => local ? transform.localPosition : transform.position;

    /// <summary>Starts after the delay: reads where things are now and stops older tweens of the same property on this object.</summary>
    void EmpezarTween()
    {
        empezado = true;
        bool grupoEscala(Clase k) => k == Clase.Escalar || k == Clase.Golpe;
        foreach (var otro in GetComponents<iTween>())
            if (otro != this && otro.empezado && !otro.hecho && (otro.clase == clase || (grupoEscala(otro.clase) && grupoEscala(clase))))
            {
                otro.hecho = true;
                Destroy(otro);
            }
        switch (clase)
        {
            case Clase.Mover:
                desde = PosicionActual;
                hasta = posicion != null ? ComoVector(posicion, local, false) : desde;
                break;
            case Clase.Escalar:
            case Clase.Golpe:
                desde = transform.localScale;
                hasta = escala != null ? ComoVector(escala, local, true) : desde;
                break;
            case Clase.Fundido:
                materiales = new List<(Material, float)>();
                sprites = new List<(SpriteRenderer, float)>();
                foreach (var r in GetComponentsInChildren<Renderer>())
                {
                    foreach (var m in r.materials) materiales.Add((m, m.color.a));
                    if (r is SpriteRenderer s) sprites.Add((s, s.color.a));
                }
                break;
        }
        if (clase != Clase.Golpe && clase != Clase.Valor && clase != Clase.Fundido)
            hasta = new Vector3(x ?? hasta.x, y ?? hasta.y, z ?? hasta.z);
    }

    void Update()
    {
        if (hecho) return;
        transcurrido += Time.deltaTime;
        float t = transcurrido - retraso;
        if (t < 0) return;
        if (!empezado) EmpezarTween();
        float p = duracion <= 0 ? 1 : t / duracion;
        bool fin = false;
        switch (bucle)
        {
            case LoopType.loop: p %= 1; break;
            case LoopType.pingPong: p %= 2; if (p > 1) p = 2 - p; break;
            default: if (p >= 1) { p = 1; fin = true; } break;
        }
        AplicarTween(p);
        if (!fin) return;
        hecho = true;
        if (alTerminar != null) (objetivoTerminar ?? gameObject).SendMessage(alTerminar, parametrosTerminar);
        Destroy(this);
    }

    void AplicarTween(float p)
    {
        float k = Curva(curva, p);
        switch (clase)
        {
            case Clase.Mover:
                var pos = desde + (hasta - desde) * k;
                if (local) transform.localPosition = pos; else transform.position = pos;
                break;
            case Clase.Escalar:
                transform.localScale = desde + (hasta - desde) * k;
                break;
            case Clase.Golpe:
                // two swings that die away; exactly the starting scale at the end
                float golpe = p >= 1 ? 0 : Mathf.Sin(p * 4 * Mathf.PI) * (1 - p);
                transform.localScale = desde + cantidad * golpe;
                break;
            case Clase.Valor:
                float v = desdeValor + (hastaValor - desdeValor) * k;
                if (alActualizar != null) (objetivoActualizar ?? gameObject).SendMessage(alActualizar, v);
                break;
            case Clase.Fundido:
                foreach (var (m, a) in materiales) m.color = new Color(m.color.r, m.color.g, m.color.b, a + (alfa - a) * k);
                foreach (var (s, a) in sprites) s.color = new Color(s.color.r, s.color.g, s.color.b, a + (alfa - a) * k);
                break;
        }
    }

    /// <summary>The easing curves the game names, from 0 to 1 (spring overshoots and settles).</summary>
    static float Curva(EaseType e, float p)
    {
        if (p >= 1) return 1;
        if (p <= 0) return 0;
        switch (e)
        {
            case EaseType.spring: return 1 - (1 - p) * (1 - p) * (1 - p) * Mathf.Cos(p * 3 * Mathf.PI);
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeInSine: return 1 - Mathf.Cos(p * Mathf.PI / 2);
            case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI / 2);
            case EaseType.easeInExpo: return (float)Math.Pow(2, 10 * (p - 1));
            case EaseType.easeOutCubic: return 1 - (1 - p) * (1 - p) * (1 - p);
            default: return p;
        }
    }
}
