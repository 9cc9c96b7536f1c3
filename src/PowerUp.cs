/*
 * Gives a game piece one of several special effects, chosen by a character id, and runs that
 * effect as the match reports events. setIdPersonaje turns the id into an effect type, sprite,
 * name, rarity and description, so objetoPowerup must be assigned before it runs. During play, the
 * match calls one of the Accion overloads with an event code from Evento. The matching handler
 * keeps its own counters on this instance and asks juego.uiManager to show the effect. Tipo and
 * Rareza supply the fixed codes and display labels used for this.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUp : MonoBehaviour
{

    /// <summary>
    /// Scene object that shows the effect: setIdPersonaje swaps the sprite of its first child
    /// SpriteRenderer, and every effect call passes it to the UI.
    /// </summary>
    public GameObject objetoPowerup;
     /// <summary>
     /// Passed to every uiManager effect so the UI knows which side triggered it.
     /// </summary>
     public bool jugadorLocal;

    public string nombre;
    public string descripcion;
    public string rareza;

    public int tipo;

    private int idPersonaje;
    /// <summary>
    /// Word that the Radar branch of Accion(e, _palabra, strLetras) compares with the found word;
    /// it starts empty, so nothing matches until something assigns it.
    /// </summary>
    public string palabra="";

    public MenuPrincipalManager menu;
	public JuegoManager juego;

    /// <summary>
    /// contadorAciertos is shared by the X3 and Rayos handlers; an instance only runs the handler
    /// for its own tipo.
    /// </summary>
    int contadorAciertosJugador, contadorAciertosAdversario, contadorAciertos;
    /// <summary>
    /// Counts TIMER_SEGUNDO ticks for Radar (every 10) and Cortocircuito (every 2).
    /// </summary>
    int contadorSegundos;

    /// <summary>
    /// Time value used by Final and MegaSprint; it is only updated through Accion(e, _tiempo), so
    /// other overloads use the last stored value.
    /// </summary>
    float tiempo;

    public PowerUp(){
    }

    /// <summary>
    /// Menu version: sets menu so AbrirPopupPowerup can work; juego stays null, so the effect
    /// handlers cannot run on this instance.
    /// </summary>
    public PowerUp(MenuPrincipalManager _menu,int _idPersonaje, GameObject _objetoPowerup){
        menu=_menu;
        objetoPowerup=_objetoPowerup;
        setIdPersonaje(_idPersonaje);
    }

    /// <summary>
    /// Match version: sets juego, which every effect handler needs, and sets jugadorLocal.
    /// </summary>
    public PowerUp(JuegoManager _juego,int _idPersonaje, GameObject _objetoPowerup, bool _jugadorLocal){
        juego=_juego;
        objetoPowerup=_objetoPowerup;
        jugadorLocal=_jugadorLocal;
        setIdPersonaje(_idPersonaje);
    }

    /// <summary>
    /// Copies only juego, the object and the id; menu, jugadorLocal and the counters keep their
    /// current values on this instance.
    /// </summary>
    public void SetPowerup(PowerUp p){
        juego=p.juego;
        objetoPowerup=p.objetoPowerup;
        setIdPersonaje(p.idPersonaje);        
    }


    /// <summary>
    /// Ids map in pairs to one effect (0 and 3 give Radar, 2 and 10 give Laser), while 9, 11, 12,
    /// 13 and 14 each get their own. Any other id leaves tipo, texts and sprite as they were. Each
    /// case loads its sprite from Resources, so objetoPowerup must already have a SpriteRenderer in
    /// its children.
    /// </summary>
    public void setIdPersonaje(int id){
        
        idPersonaje=id;

        

        switch(id){
            case 0:
            case 3:
                tipo=Tipo.TIPO_POWERUP_RADAR;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_radar");
                
                nombre="Radar";
                rareza=Rareza.COMUN;
                descripcion="Tras 10 segundos de inactividad se iluminará la primera letra de una palabra escondida.";
                break;
            case 4:
            case 6:
                tipo=Tipo.TIPO_POWERUP_RAYOS;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_rayo");
                
                nombre="Rayos";
                rareza=Rareza.COMUN;
                descripcion="Si encuentras la primera palabra del panel se descartarán 6 letras de tu tablero.";
                break;
            case 5:
            case 8:
                tipo=Tipo.TIPO_POWERUP_X3;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_x3");
                
                nombre="Destello";
                rareza=Rareza.RARO;
                descripcion="Si encuentras 3 palabras seguidas sin que tu rival encuentre ninguna recibes 3 puntos adicionales.";
                break;
            case 1:
            case 7:
                tipo=Tipo.TIPO_POWERUP_FINAL;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_final");
                
                nombre="Sprint";
                rareza=Rareza.RARO;
                descripcion="Las palabras encontradas en los últimos 10 segundos suman 4 puntos adicionales.";
                break;
            case 9:
                tipo=Tipo.TIPO_POWERUP_GEMAS10;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_gemas10");
                
                nombre="Minero";
                rareza=Rareza.COMUN;
                descripcion="Al terminar la partida obtienes un 10% de gemas adicional.";
                break;
            case 2: 
            case 10:
                tipo=Tipo.TIPO_POWERUP_LASER;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_laser");
                
                nombre="Pistola láser";
                rareza=Rareza.COMUN;
                descripcion="Las palabras que empiecen por vocal restan 3 puntos al marcador de tu rival.";
                break;
            case 11:
                tipo=Tipo.TIPO_POWERUP_GEMAS40;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_gemas40");
                nombre="Cazatesosros";
                rareza=Rareza.LEGENDARIO;
                descripcion="Al terminar la partida obtienes un 40% de gemas adicional.";
                break;
            case 12:
                tipo=Tipo.TIPO_POWERUP_MEGA_SPRINT;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_megasprint");
                nombre="Mega Sprint";
                rareza=Rareza.LEGENDARIO;
                descripcion="Las palabras encontradas en los últimos 10 segundos puntuan el doble.";
                break;
            case 13:
                tipo=Tipo.TIPO_POWERUP_CORTOCIRCUITO;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_cortocircuito");
                nombre="Cortocircuito";
                rareza=Rareza.LEGENDARIO;
                descripcion="Cada 2 segundos desaparece una letra de tu tablero.";
                break;
            case 14:
                tipo=Tipo.TIPO_POWERUP_TORMENTA;
                objetoPowerup.GetComponentInChildren<SpriteRenderer>().sprite=Resources.Load<Sprite>("Imagenes/Space/powerups/pw_tormenta");
                nombre="Tormenta Eléctrica";
                rareza=Rareza.LEGENDARIO;
                descripcion="Al reiniciarse cada panel se descartarán 8 letras de tu tablero.";
                break;
            
        }
        
    }

    /// <summary>
    /// Returns the "_big" sprite for a Tipo code, for example 4 gives pw_final_big. Any code not
    /// listed returns null.
    /// </summary>
    public Sprite getSprite(int tipoPu){
        if(tipoPu==Tipo.TIPO_POWERUP_RAYOS)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_rayo_big");
        if(tipoPu==Tipo.TIPO_POWERUP_RADAR)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_radar_big");
        if(tipoPu==Tipo.TIPO_POWERUP_X3)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_x3_big");
        if(tipoPu==Tipo.TIPO_POWERUP_FINAL)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_final_big");
        if(tipoPu==Tipo.TIPO_POWERUP_GEMAS10)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_gemas10_big");
        if(tipoPu==Tipo.TIPO_POWERUP_LASER)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_laser_big");
        if(tipoPu==Tipo.TIPO_POWERUP_GEMAS40)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_gemas40_big");
        if(tipoPu==Tipo.TIPO_POWERUP_MEGA_SPRINT)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_megasprint_big");
        if(tipoPu==Tipo.TIPO_POWERUP_CORTOCIRCUITO)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_cortocircuito_big");
        if(tipoPu==Tipo.TIPO_POWERUP_TORMENTA)
            return Resources.Load<Sprite>("Imagenes/Space/powerups/pw_tormenta_big");
        return null;
    }

    /// <summary>
    /// Handles the seven types that react to the event code alone. X3, Laser and MegaSprint need
    /// word data, so they only run through the three-argument overload.
    /// </summary>
    public void Accion(int e){
        if(tipo==Tipo.TIPO_POWERUP_RAYOS)
            AccionRayos(e);
        if(tipo==Tipo.TIPO_POWERUP_RADAR)
            AccionRadar(e);
        if(tipo==Tipo.TIPO_POWERUP_FINAL)
            AccionFinal(e);
        if(tipo==Tipo.TIPO_POWERUP_GEMAS10)
            AccionGemas10(e);
        if(tipo==Tipo.TIPO_POWERUP_GEMAS40)
            AccionGemas40(e);
        if(tipo==Tipo.TIPO_POWERUP_TORMENTA)
            AccionTormenta(e);
        if(tipo==Tipo.TIPO_POWERUP_CORTOCIRCUITO)
            AccionCortocircuito(e);
    }

    /// <summary>
    /// Runs the word-based effects first and then falls through to Accion(e). For Radar, this means
    /// a found word that equals palabra removes the signals, and then AccionRadar also sees the
    /// same event, so a player hit also resets its seconds counter.
    /// </summary>
    public void Accion(int e, string _palabra, string strLetras){
        if(tipo==Tipo.TIPO_POWERUP_RADAR && palabra.Equals(_palabra)){
            juego.uiManager.EliminarSenyalesRadar();
        }
        if(tipo==Tipo.TIPO_POWERUP_X3){
            AccionX3(e,strLetras);
        }
        if(tipo==Tipo.TIPO_POWERUP_LASER){
            AccionLaser(e, _palabra, strLetras);
        }else{
            if(tipo==Tipo.TIPO_POWERUP_MEGA_SPRINT){
                AccionMegaSprint(e,strLetras);
            }
        }


        Accion(e);
    }

   

    

    /// <summary>
    /// Stores the time first so that Final, which runs through Accion(e), compares against the new
    /// value.
    /// </summary>
    public void Accion(int e, float _tiempo){
        tiempo=_tiempo;
        Accion(e);
    }

    /// <summary>
    /// Counts player hits in a row, and an opponent hit starts the count over. For example, player,
    /// player, opponent, player leaves the count at 1. Three player hits fire the effect and start
    /// the count at zero again.
    /// </summary>
    public void AccionX3(int e, string strLetras){
        if(e==Evento.ACIERTO_JUGADOR){
            contadorAciertos++;
        }
        if(e==Evento.ACIERTO_ADVERSARIO){
            contadorAciertos=0;
        }

        if(contadorAciertos==3 && e==Evento.ACIERTO_JUGADOR){
            contadorAciertos=0;
                juego.uiManager.EfectoX3(objetoPowerup,jugadorLocal,strLetras);
        }
    }

    /// <summary>
    /// The word must not be empty. The first letter, in lower case, must be one of the five
    /// unaccented vowels, so "Avión" fires the effect and "Árbol" does not.
    /// </summary>
    public void AccionLaser(int e, string palabra, string strLetras){

        
        if(e==Evento.ACIERTO_JUGADOR){
            List<string> vocales = new List<string>();
            vocales.Add("a");
            vocales.Add("e");
            vocales.Add("i");
            vocales.Add("o");
            vocales.Add("u");

            string[] vecLetras=strLetras.Split(';');


            if(vocales.Contains(palabra.Substring(0,1).ToLower())){
                juego.uiManager.EfectoLaser(objetoPowerup,jugadorLocal,strLetras);
            }
        }
    }

    /// <summary>
    /// Fires on a player hit while tiempo is below 11, so 10.9 qualifies and 11 does not; the bonus
    /// passed is 4.
    /// </summary>
    public void AccionFinal(int e){
        if(e==Evento.ACIERTO_JUGADOR && tiempo<11){
             juego.uiManager.EfectoFinal(objetoPowerup,jugadorLocal,4);
        }
    }

    /// <summary>
    /// Fires only at FINAL_PARTIDA and passes 10 as the gem percentage.
    /// </summary>
    public void AccionGemas10(int e){
        if(e==Evento.FINAL_PARTIDA){
             juego.uiManager.EfectoGemas(objetoPowerup,jugadorLocal,10);
        }
    }

    /// <summary>
    /// Same as AccionGemas10, with 40 as the percentage.
    /// </summary>
    public void AccionGemas40(int e){
        if(e==Evento.FINAL_PARTIDA){
             juego.uiManager.EfectoGemas(objetoPowerup,jugadorLocal,40);
        }
    }

    /// <summary>
    /// Same time window as AccionFinal, but the bonus is the number of ';'-separated parts in
    /// strLetras, so "c;a;s;a" gives 4.
    /// </summary>
    public void AccionMegaSprint(int e, string strLetras){
        if(e==Evento.ACIERTO_JUGADOR && tiempo<11){

            //guardo cuantas letras tiene la palabra
            int pts=strLetras.Split(';').Length;


             juego.uiManager.EfectoFinal(objetoPowerup,jugadorLocal,pts);
        }
    }

    /// <summary>
    /// Ten TIMER_SEGUNDO ticks with no player hit show the radar and start the count over; a player
    /// hit sets the count back to 0. A board restart removes the signals but leaves the count
    /// unchanged.
    /// </summary>
    public void AccionRadar(int e){
        if(e==Evento.TIMER_SEGUNDO){
            contadorSegundos++;

            if(contadorSegundos==10){
                contadorSegundos=0;
               juego.uiManager.EfectoRadar(objetoPowerup,jugadorLocal);
            }
        }else{
            if(e==Evento.ACIERTO_JUGADOR){
                contadorSegundos=0;
            }else{
                if(e==Evento.REINICIAR_TABLERO){
                    juego.uiManager.EliminarSenyalesRadar();
                }
            }
        }
    }

    
    /// <summary>
    /// Every second tick calls the effect, and a board restart empties the UI's letrasCortocircuito
    /// list.
    /// </summary>
    public void AccionCortocircuito(int e){
        if(e==Evento.TIMER_SEGUNDO){
            contadorSegundos++;

            if(contadorSegundos==2){
                juego.uiManager.EfectoCortocircuito(objetoPowerup,jugadorLocal);
                contadorSegundos=0;
            }
         }

         if(e==Evento.REINICIAR_TABLERO){
             juego.uiManager.letrasCortocircuito.Clear();
         }
    }

    /// <summary>
    /// Each board restart asks the UI to discard 8 letters.
    /// </summary>
    public void AccionTormenta(int e){
        if(e==Evento.REINICIAR_TABLERO){
             juego.uiManager.EfectoRayos(objetoPowerup,jugadorLocal,8);
         }
    }

    /// <summary>
    /// Hits from both sides move one counter, but the effect only fires when a player hit makes the
    /// count 1, that is, when the player finds the first word of a six-hit cycle. If the opponent
    /// finds it first, the count goes to 1 with no effect and nothing fires until the count resets
    /// at 6.
    /// </summary>
    public void AccionRayos(int e){
        if(e==Evento.ACIERTO_JUGADOR){
            contadorAciertos++;
        }
        if(e==Evento.ACIERTO_ADVERSARIO){
            contadorAciertos++;
        }

        if(contadorAciertos==1 && e==Evento.ACIERTO_JUGADOR){
                juego.uiManager.EfectoRayos(objetoPowerup,jugadorLocal,6);
        }

        if(contadorAciertos==6){
            contadorAciertos=0;
        }
    }

    /// <summary>
    /// Needs menu, which only the menu constructor sets.
    /// </summary>
    public void AbrirPopupPowerup(){
        menu.UIMenu.MostrarPopupPowerup(this);
    
    }
}

/// <summary>
/// Display labels for rarity; these are static fields, not constants, so they can be reassigned.
/// </summary>
public struct Rareza{
    public static string COMUN="Común";
    public static string RARO="Raro";
    public static string LEGENDARIO="Legendario";
}

/// <summary>
/// Event codes that the Accion overloads compare against.
/// </summary>
public struct Evento{
    public static int ACIERTO_JUGADOR=1;
    public static int ACIERTO_ADVERSARIO=2;
    public static int REINICIAR_TABLERO=3;
    public static int TIMER_SEGUNDO=4;
    public static int FINAL_PARTIDA=5;
}

/// <summary>
/// Effect codes assigned by setIdPersonaje and used by getSprite and the Accion overloads to choose
/// a handler.
/// </summary>
public struct Tipo{
    public static int TIPO_POWERUP_RAYOS=1;
    public static int TIPO_POWERUP_RADAR=2;
    public static int TIPO_POWERUP_X3=3;
    public static int TIPO_POWERUP_FINAL=4;
    public static int TIPO_POWERUP_GEMAS10=5;
    public static int TIPO_POWERUP_LASER=6;
    public static int TIPO_POWERUP_GEMAS40=7;
    public static int TIPO_POWERUP_TORMENTA=8;
    public static int TIPO_POWERUP_CORTOCIRCUITO=9;
    public static int TIPO_POWERUP_MEGA_SPRINT=10;
}
