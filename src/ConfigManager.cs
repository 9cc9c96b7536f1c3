/*
 * Loads and saves one Configuracion as JSON under the PlayerPrefs key Configuracion, using
 * LitJson. When nothing is stored yet, it builds defaults and writes them back at once, so every
 * later load reads the JSON instead.
 */
using UnityEngine;
using LitJson;
using System;

public static class ConfigManager {
	
	public static Configuracion CargarConfig()
	{		
		Configuracion config=null;
		string dataAsJson = PlayerPrefs.GetString("Configuracion", "");
		
		if(dataAsJson.Length==0)
		{
			// This default branch leaves HoraNextEnergia, the league dates, FechaServidor and
			// UltimoRanking unset.
			config = new Configuracion();
			config.Sonido = true;
			config.Musica = true;
			config.Energia = Utils.TOTAL_ENERGIA;
			config.HoraEnergia = System.DateTime.Now;
			config.HoraIntervalo = System.DateTime.Now;
			config.HoraRanking = System.DateTime.Now.AddMinutes(-5);
			config.HoraUltimoVideo = System.DateTime.Now.AddMinutes(-5);
			config.EstadoLiga = "";
			config.Aux1 = "0";
			config.Aux2 = "0";
			config.Aux3 = "";
			config.Aux4 =  "" ;
			config.Aux5 = 0 ;
			config.Aux6 = 0 ;
			config.Aux7 = false ;
			config.Aux8 = false ;
			config.Aux9 = System.DateTime.Now ;
			config.Aux10 = System.DateTime.Now ;						
			
			// Only a system language of Spanish selects IDIOMA_ESPANYOL, and every other language
			// gets IDIOMA_INGLES.
			if(("Spanish").Equals(Application.systemLanguage.ToString()))
				config.Idioma= Utils.IDIOMA_ESPANYOL;
			else
				config.Idioma= Utils.IDIOMA_INGLES;

			config.selectorPosition=Utils.POS_PRIMER_PERSONAJE;

			GuardarConfig(config);
		}
		else
		{
			config = JsonMapper.ToObject<Configuracion>(dataAsJson);
		}
			
		return config;
	}
	
	public static void GuardarConfig(Configuracion config)
	{		
		string dataAsJson = JsonMapper.ToJson(config);
		PlayerPrefs.SetString("Configuracion", dataAsJson);
	}
	
}
