// Stand-in for the game's server, not the real one: the state (players, recorded matches, leagues)
// and the answers of the 13 PHP scripts the client calls. State lives in memory only.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace ServidorJuego
{
    // Player record: the client's Usuario fields the server uses (strings), plus the server's own.
    class Usuario
    {
        public string UsuarioID { get; set; }
        public string Nick { get; set; }
        public string ClaveUnica { get; set; }
        public string Planetas { get; set; } = "0";
        public string Gemas { get; set; } = "0";
        public string Banderas { get; set; }
        public string Personajes { get; set; } = "10000000000";
        public string Victorias { get; set; } = "0";
        public string Derrotas { get; set; } = "0";
        public string Empates { get; set; } = "0";
        public string Personaje { get; set; } = "0";
        public string Bandera { get; set; } = "1";
        public string Legendarios { get; set; } = "0000";
        // Legendary characters paid in the store (reportiap), claimed by comprarlegendario.
        public string LegendariosPagados { get; set; } = "0000";
        public List<string> Transacciones { get; set; } = new List<string>();
    }

    // A finished match in the pool served to rivals.
    class Partida
    {
        public string UsuarioID { get; set; }
        public string Nick { get; set; }
        public string Tiempos { get; set; }
        public string Personaje { get; set; }
        public string Bandera { get; set; }
        public string Planetas { get; set; }
        public string Ganador { get; set; }
        public string Finalizada { get; set; }
    }

    class Miembro
    {
        public string UsuarioID { get; set; }
        public string Victorias { get; set; } = "0";
        public string Derrotas { get; set; } = "0";
        public string Palabras { get; set; } = "0";
        public bool Reclamada { get; set; }
    }

    // A league group of at most ten players over one period.
    class Liga
    {
        public string LigaID { get; set; }
        public List<Miembro> Miembros { get; set; } = new List<Miembro>();
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
    }

    class Datos
    {
        public List<Usuario> Usuarios { get; set; } = new List<Usuario>();
        public List<Partida> Partidas { get; set; } = new List<Partida>();
        public List<Liga> Ligas { get; set; } = new List<Liga>();
    }

    class Juego
    {
        const string SECRETO = "YOUR_HMAC_SECRET"; // must match Utils.CrearHash in the client
        const int DIAS_LIGA = 3;
        const int MAX_LIGA = 10;
        const int LONGITUD_BANDERAS = 200;
        const int BANDERAS_VISIBLES = 180;
        const int PRECIO_REGALO = 1000;
        const int GEMAS_X_ENERGIA = 60;

        // Scripts whose client handler takes any unknown text badly: failures answer "" there.
        static readonly string[] FALLO_VACIO = { "getpartidatuto.php", "getpartida.php", "comprarlegendario.php",
            "comprarregalo.php", "getranking.php", "getrecompensaliga.php", "getrankinggeneral.php" };

        readonly object candado = new object();
        readonly Datos datos;
        readonly DateTime inicioLigas = DateTime.Today.AddDays(-1); // the running league started yesterday
        readonly HashSet<string> hashesVistos = new HashSet<string>();
        readonly Random azar = new Random();

        public Juego(string rutaDatos)
        {
            datos = JsonSerializer.Deserialize<Datos>(File.ReadAllText(rutaDatos));
            // The seeded leagues one after another, the last one running, the ones before it ended.
            for (int i = 0; i < datos.Ligas.Count; i++)
            {
                datos.Ligas[i].FechaInicio = inicioLigas.AddDays(DIAS_LIGA * (i + 1 - datos.Ligas.Count));
                datos.Ligas[i].FechaFin = datos.Ligas[i].FechaInicio.AddDays(DIAS_LIGA);
            }
        }

        /// <summary>
        /// Answer to one script call; json is the decoded "datos" field (null for a GET). Null means
        /// the script is unknown.
        /// </summary>
        public string Atender(string script, string json)
        {
            var scripts = new Dictionary<string, Func<Dictionary<string, string>, string>>
            {
                ["getfechasligas.php"] = d => GetFechasLigas(),
                ["getpartidatuto.php"] = d => GetPartida(d, true),
                ["getpartida.php"] = d => GetPartida(d, false),
                ["reportpartida.php"] = ReportPartida,
                ["reportgemas.php"] = ReportGemas,
                ["comprarenergia.php"] = ComprarEnergia,
                ["comprarpersonaje.php"] = ComprarPersonaje,
                ["comprarregalo.php"] = ComprarRegalo,
                ["comprarlegendario.php"] = ComprarLegendario,
                ["reportiap.php"] = ReportIAP,
                ["getranking.php"] = GetRanking,
                ["getrecompensaliga.php"] = GetRecompensaLiga,
                ["getrankinggeneral.php"] = GetRankingGeneral,
            };
            if (!scripts.TryGetValue(script, out var atender)) return null;
            string respuesta = null;
            lock (candado)
            {
                try
                {
                    respuesta = atender(json == null ? new Dictionary<string, string>() : Leer(json));
                }
                catch (Exception e)
                {
                    Console.WriteLine(script + ": " + e.Message);
                }
            }
            return respuesta ?? (FALLO_VACIO.Contains(script) ? "" : "ERR_DATOS");
        }

        // ---- scripts ----

        string GetFechasLigas()
        {
            (DateTime inicio, DateTime fin) = PeriodoActual();
            return Lista(new[] { Objeto("FechaInicioLiga", Fecha(inicio), "FechaFinLiga", Fecha(fin), "Fs", Fecha(DateTime.Now)) });
        }

        // A stored finished match of another player with the nearest Planetas, or a bot.
        string GetPartida(Dictionary<string, string> d, bool tuto)
        {
            if (!HashOk(d, "UsuarioID", "Planetas")) return null;
            Usuario u = ObtenerUsuario(d["UsuarioID"]);
            int planetas = Num(d.GetValueOrDefault("Planetas") ?? u.Planetas);
            Partida rival;
            if (tuto)
            {
                rival = Bot("TUTO", 3, planetas, new Random(Semilla(u.UsuarioID)), true);
            }
            else
            {
                var pool = datos.Partidas.Where(p => p.UsuarioID != u.UsuarioID && p.Finalizada == "true" && !string.IsNullOrEmpty(p.Tiempos)).ToList();
                if (pool.Count > 0)
                {
                    int minimo = pool.Min(p => Math.Abs(Num(p.Planetas) - planetas));
                    var cerca = pool.Where(p => Math.Abs(Num(p.Planetas) - planetas) <= minimo + 2).ToList();
                    rival = cerca[azar.Next(cerca.Count)];
                }
                else
                {
                    rival = Bot("BOT", Math.Min(20, 4 + planetas / 3), planetas, azar, false);
                }
            }
            return Objeto("UsuarioID", rival.UsuarioID, "Nick", rival.Nick, "Tiempos", rival.Tiempos, "Personaje", rival.Personaje,
                "Bandera", rival.Bandera, "Planetas", rival.Planetas, "Finalizada", "true");
        }

        // Times on the client's 0.2 s grid (91 - 0.2k), strictly descending; the tutorial bot is sparse.
        Partida Bot(string id, int palabras, int planetas, Random r, bool facil)
        {
            var ticks = new SortedSet<int>();
            for (int i = 0; ticks.Count < palabras; i++)
            {
                ticks.Add(facil ? 60 + 120 * i + r.Next(40) : 5 + r.Next(446));
            }
            string tiempos = string.Join(";", ticks.Select(k => (910 - 2 * k) / 10 + "." + (910 - 2 * k) % 10));
            return new Partida { UsuarioID = id, Nick = "Robot", Tiempos = tiempos, Personaje = "" + r.Next(11),
                Bandera = "" + r.Next(BANDERAS_VISIBLES), Planetas = "" + planetas, Finalizada = "true" };
        }

        string ReportPartida(Dictionary<string, string> d)
        {
            if (!HashOk(d, "UsuarioID", "Nick", "Tiempos", "Personaje", "Bandera", "Planetas", "Ganador", "Finalizada")) return null;
            if (!hashesVistos.Add(d["Hash"])) return "OK";
            Usuario u = ObtenerUsuario(d["UsuarioID"]);
            ActualizarPerfil(u, d);

            int planetas = Num(d.GetValueOrDefault("Planetas") ?? u.Planetas);
            bool finalizada = d.GetValueOrDefault("Finalizada") == "true";
            bool victoria = finalizada && d.GetValueOrDefault("Ganador") == u.UsuarioID;
            bool empate = finalizada && d.GetValueOrDefault("Ganador") == "*EMPATE*";
            if (victoria)
            {
                u.Planetas = "" + Math.Min(99, planetas + 1);
                u.Victorias = Sumar(u.Victorias, 1);
            }
            else if (empate)
            {
                u.Planetas = "" + planetas;
                u.Empates = Sumar(u.Empates, 1);
            }
            else
            {
                u.Planetas = "" + Math.Max(0, planetas - 1);
                u.Derrotas = Sumar(u.Derrotas, 1);
            }

            string tiempos = d.GetValueOrDefault("Tiempos") ?? "";
            if (finalizada && tiempos.Length > 0)
            {
                datos.Partidas.Add(new Partida { UsuarioID = u.UsuarioID, Nick = u.Nick, Tiempos = tiempos, Personaje = u.Personaje,
                    Bandera = u.Bandera, Planetas = "" + planetas, Ganador = d.GetValueOrDefault("Ganador"), Finalizada = "true" });
            }

            Miembro m = UnirALiga(u);
            if (victoria) m.Victorias = Sumar(m.Victorias, 1);
            if (!victoria && !empate) m.Derrotas = Sumar(m.Derrotas, 1);
            m.Palabras = Sumar(m.Palabras, tiempos.Length > 0 ? tiempos.Split(';').Length : 0);
            return "OK";
        }

        // Match gems (Nick set), video or rating gems: credited to the balance.
        string ReportGemas(Dictionary<string, string> d)
        {
            if (!HashOk(d, "UsuarioID", "TotalGemas", "Gemas")) return null;
            if (!int.TryParse(d.GetValueOrDefault("TotalGemas"), out int total) || total < 0) return null;
            Usuario u = ObtenerUsuario(d["UsuarioID"]);
            if (d.GetValueOrDefault("Nick") != null)
            {
                if (!hashesVistos.Add(d["Hash"])) return "OK"; // the same match report sent again
                ActualizarPerfil(u, d);
            }
            u.Gemas = Sumar(u.Gemas, total);
            return "OK";
        }

        string ComprarEnergia(Dictionary<string, string> d)
        {
            if (!HashCompra(d)) return null;
            int cantidad = Num(d.GetValueOrDefault("Cantidad"));
            if (d.GetValueOrDefault("Concepto") != "ENERGIA" || cantidad < 1 || cantidad > 6
                || d.GetValueOrDefault("Coste") != "" + cantidad * GEMAS_X_ENERGIA) return null;
            return Cobrar(ObtenerUsuario(d["UsuarioID"]), cantidad * GEMAS_X_ENERGIA) ? "OK" : "ERR_GEMAS_INSUFICIENTES";
        }

        string ComprarPersonaje(Dictionary<string, string> d)
        {
            if (!HashCompra(d)) return null;
            Usuario u = ObtenerUsuario(d["UsuarioID"]);
            string concepto = d.GetValueOrDefault("Concepto");
            if (!int.TryParse(concepto, out int n) || n < 0 || n >= u.Personajes.Length || d.GetValueOrDefault("Cantidad") != "1") return null;
            int precio = concepto == "1" || concepto == "5" || concepto == "7" || concepto == "8" ? 15000 : 10000;
            if (d.GetValueOrDefault("Coste") != "" + precio || u.Personajes[n] == '1') return null;
            if (!Cobrar(u, precio)) return "ERR_GEMAS_INSUFICIENTES";
            u.Personajes = Marcar(u.Personajes, n);
            return "OK";
        }

        // A random flag ('0', never a hidden '2') or normal character the player does not own.
        string ComprarRegalo(Dictionary<string, string> d)
        {
            if (!HashCompra(d)) return null;
            if (d.GetValueOrDefault("Concepto") != "REGALO" || d.GetValueOrDefault("Coste") != "" + PRECIO_REGALO) return null;
            Usuario u = ObtenerUsuario(d["UsuarioID"]);
            var banderas = Enumerable.Range(0, u.Banderas.Length).Where(i => u.Banderas[i] == '0').ToList();
            var personajes = Enumerable.Range(0, u.Personajes.Length).Where(i => u.Personajes[i] == '0').ToList();
            if (banderas.Count == 0 && personajes.Count == 0)
            {
                return Objeto("Articulo", "BANDERA", "Numero", u.Bandera, "Coste", "0"); // nothing left to give
            }
            if (!Cobrar(u, PRECIO_REGALO)) return "ERR_GEMAS_INSUFICIENTES";
            bool bandera = personajes.Count == 0 || (banderas.Count > 0 && azar.Next(2) == 0);
            int n = bandera ? banderas[azar.Next(banderas.Count)] : personajes[azar.Next(personajes.Count)];
            if (bandera) u.Banderas = Marcar(u.Banderas, n);
            else u.Personajes = Marcar(u.Personajes, n);
            return Objeto("Articulo", bandera ? "BANDERA" : "PERSONAJE", "Numero", "" + n, "Coste", "" + PRECIO_REGALO);
        }

        // Concepto is the legendary number 0-3; it must have been paid through reportiap.
        string ComprarLegendario(Dictionary<string, string> d)
        {
            if (!HashCompra(d)) return null;
            Usuario u = ObtenerUsuario(d["UsuarioID"]);
            if (!int.TryParse(d.GetValueOrDefault("Concepto"), out int n) || n < 0 || n >= u.Legendarios.Length) return null;
            if (u.LegendariosPagados[n] != '1') return null;
            u.Legendarios = Marcar(u.Legendarios, n);
            return "OK";
        }

        // Store purchases: "2500g".."170000g" credit gems, "legendario0".."3" record the payment.
        string ReportIAP(Dictionary<string, string> d)
        {
            if (!HashOk(d, "UsuarioID", "ClaveUnica", "Articulo", "TransactionID")) return null;
            Usuario u = ObtenerUsuario(d["UsuarioID"], d.GetValueOrDefault("ClaveUnica"));
            string articulo = d.GetValueOrDefault("Articulo") ?? "";
            string transaccion = d.GetValueOrDefault("TransactionID") ?? "";
            if (u.Transacciones.Contains(transaccion)) return "OK";
            if (articulo.EndsWith("g") && int.TryParse(articulo.TrimEnd('g'), out int gemas) && gemas > 0)
            {
                u.Gemas = Sumar(u.Gemas, gemas);
            }
            else if (articulo.StartsWith("legendario") && int.TryParse(articulo.Substring(10), out int n) && n >= 0 && n < u.LegendariosPagados.Length)
            {
                u.LegendariosPagados = Marcar(u.LegendariosPagados, n);
            }
            else
            {
                return null;
            }
            u.Transacciones.Add(transaccion);
            return "OK";
        }

        // The player's current league, else its last finished one: rows sorted V desc, Palabras desc, D asc.
        string GetRanking(Dictionary<string, string> d)
        {
            if (!HashOk(d, "UsuarioID")) return null;
            Usuario u = ObtenerUsuario(d["UsuarioID"]);
            Liga liga = datos.Ligas.Where(l => l.Miembros.Any(m => m.UsuarioID == u.UsuarioID))
                .OrderByDescending(l => l.FechaFin).FirstOrDefault();
            if (liga == null) return "ERR_USUARIO_NO_EN_LIGA";
            string estado = DateTime.Now < liga.FechaFin ? "0" : "1";
            return Lista(Ordenar(liga).Select(m =>
            {
                Usuario j = ObtenerUsuario(m.UsuarioID);
                return Objeto("Nick", j.Nick ?? "", "LigaID", liga.LigaID, "UsuarioID", j.UsuarioID, "Victorias", m.Victorias,
                    "Derrotas", m.Derrotas, "Palabras", m.Palabras, "Estado", estado, "Bandera", j.Bandera,
                    "FechaInicioLiga", Fecha(liga.FechaInicio), "FechaFinLiga", Fecha(liga.FechaFin), "Fs", Fecha(DateTime.Now));
            }));
        }

        // Finished, unclaimed leagues give (11 - position) x 100 gems once; otherwise "0".
        string GetRecompensaLiga(Dictionary<string, string> d)
        {
            if (!HashOk(d, "UsuarioID", "ClaveUnica")) return null;
            Usuario u = ObtenerUsuario(d["UsuarioID"], d.GetValueOrDefault("ClaveUnica"));
            int recompensa = 0;
            foreach (Liga liga in datos.Ligas.Where(l => l.FechaFin <= DateTime.Now))
            {
                List<Miembro> orden = Ordenar(liga);
                Miembro m = orden.FirstOrDefault(x => x.UsuarioID == u.UsuarioID);
                if (m != null && !m.Reclamada)
                {
                    recompensa += (MAX_LIGA - orden.IndexOf(m)) * 100; // position 1: 1000 ... position 10: 100
                    m.Reclamada = true;
                }
            }
            u.Gemas = Sumar(u.Gemas, recompensa);
            return Objeto("UsuarioID", u.UsuarioID, "RecompensaLiga", "" + recompensa);
        }

        // World ranking by points (3 per win, 1 per draw): the top ten plus the player's own row.
        string GetRankingGeneral(Dictionary<string, string> d)
        {
            if (!HashOk(d, "UsuarioID")) return null;
            Usuario u = ObtenerUsuario(d["UsuarioID"]);
            List<Usuario> orden = datos.Usuarios.OrderByDescending(Puntos).ThenByDescending(j => Num(j.Planetas))
                .ThenBy(j => j.UsuarioID, StringComparer.Ordinal).ToList();
            var filas = orden.Take(10).Append(u).Select(j => Objeto("Posicion", "" + (orden.IndexOf(j) + 1), "Nick", j.Nick ?? "",
                "UsuarioID", j.UsuarioID, "Puntos", "" + Puntos(j), "Personaje", j.Personaje, "Bandera", j.Bandera));
            return Lista(filas);
        }

        // ---- state helpers ----

        // Unknown players are created as new ones; the first ClaveUnica seen is kept.
        Usuario ObtenerUsuario(string id, string clave = null)
        {
            Usuario u = datos.Usuarios.FirstOrDefault(x => x.UsuarioID == id);
            if (u == null)
            {
                u = new Usuario { UsuarioID = id, Nick = "Jugador" };
                datos.Usuarios.Add(u);
            }
            if (string.IsNullOrEmpty(u.Banderas))
            {
                u.Banderas = Marcar(new string('0', BANDERAS_VISIBLES) + new string('2', LONGITUD_BANDERAS - BANDERAS_VISIBLES), 1);
            }
            if (string.IsNullOrEmpty(u.ClaveUnica)) u.ClaveUnica = clave;
            return u;
        }

        static void ActualizarPerfil(Usuario u, Dictionary<string, string> d)
        {
            u.Nick = d.GetValueOrDefault("Nick") ?? u.Nick;
            u.Personaje = d.GetValueOrDefault("Personaje") ?? u.Personaje;
            u.Bandera = d.GetValueOrDefault("Bandera") ?? u.Bandera;
        }

        static bool Cobrar(Usuario u, int coste)
        {
            if (Num(u.Gemas) < coste) return false;
            u.Gemas = Sumar(u.Gemas, -coste);
            return true;
        }

        // League periods of DIAS_LIGA days, one after another from the first league's start.
        (DateTime, DateTime) PeriodoActual()
        {
            int n = (int)Math.Floor((DateTime.Now - inicioLigas).TotalDays / DIAS_LIGA);
            DateTime inicio = inicioLigas.AddDays(DIAS_LIGA * n);
            return (inicio, inicio.AddDays(DIAS_LIGA));
        }

        // The player's row in a current league, joining one with room (or a new one) if needed.
        Miembro UnirALiga(Usuario u)
        {
            (DateTime inicio, DateTime fin) = PeriodoActual();
            var actuales = datos.Ligas.Where(l => l.FechaFin == fin).ToList();
            Miembro m = actuales.SelectMany(l => l.Miembros).FirstOrDefault(x => x.UsuarioID == u.UsuarioID);
            if (m != null) return m;
            Liga liga = actuales.FirstOrDefault(l => l.Miembros.Count < MAX_LIGA);
            if (liga == null)
            {
                liga = new Liga { LigaID = "" + (datos.Ligas.Select(l => Num(l.LigaID)).DefaultIfEmpty(0).Max() + 1), FechaInicio = inicio, FechaFin = fin };
                datos.Ligas.Add(liga);
            }
            m = new Miembro { UsuarioID = u.UsuarioID };
            liga.Miembros.Add(m);
            return m;
        }

        static List<Miembro> Ordenar(Liga liga)
        {
            return liga.Miembros.OrderByDescending(m => Num(m.Victorias)).ThenByDescending(m => Num(m.Palabras))
                .ThenBy(m => Num(m.Derrotas)).ToList();
        }

        static int Puntos(Usuario u) => 3 * Num(u.Victorias) + Num(u.Empates);

        // ---- protocol helpers ----

        // H(x) = Base64(HMAC-SHA256(ASCII(secret), ASCII(x))) over the named fields joined, null as "".
        static bool HashOk(Dictionary<string, string> d, params string[] campos)
        {
            if (string.IsNullOrEmpty(d.GetValueOrDefault("UsuarioID"))) return false;
            string mensaje = string.Concat(campos.Select(c => d.GetValueOrDefault(c)));
            using var hmac = new HMACSHA256(Encoding.ASCII.GetBytes(SECRETO));
            string hash = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(mensaje)));
            if (hash == d.GetValueOrDefault("Hash")) return true;
            Console.WriteLine("Hash incorrecto: " + mensaje);
            return false;
        }

        static bool HashCompra(Dictionary<string, string> d) => HashOk(d, "UsuarioID", "Concepto", "Coste", "Cantidad");

        // The client's JSON: one flat object, every value a string or null.
        static Dictionary<string, string> Leer(string json) => JsonSerializer.Deserialize<Dictionary<string, string>>(json);

        // {"k1":"v1","k2":"v2"} from name/value pairs, in that order, all values strings.
        static string Objeto(params string[] pares)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < pares.Length; i += 2) d[pares[i]] = pares[i + 1] ?? "";
            return JsonSerializer.Serialize(d);
        }

        static string Lista(IEnumerable<string> objetos) => "[" + string.Join(",", objetos) + "]";

        static string Fecha(DateTime f) => f.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        static int Num(string s) => int.TryParse(s, out int n) ? n : 0;

        static string Sumar(string s, int n) => "" + (Num(s) + n);

        static string Marcar(string s, int i)
        {
            char[] c = s.ToCharArray();
            c[i] = '1';
            return new string(c);
        }

        static int Semilla(string s)
        {
            int h = 17;
            foreach (char c in s) h = h * 31 + c;
            return h;
        }
    }
}
