/*
 * Loads and shows Google Mobile Ads rewarded videos for three uses (energy, interval and
 * post-match). It reports each outcome twice: to Unity Analytics as a "Publi" custom event, and to
 * a menu or game manager. Start loads whichever ads its flags enable, and CreateAndLoadRewardedAd
 * hooks a set of reward, failure and close handlers for that use onto each ad. The Mostrar methods
 * show an ad only once it has loaded. A reward handler sets the shared recompensado flag, and the
 * next close of any of the three ads clears it instead of reporting a failure.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class PubliGoogle : MonoBehaviour
{
    private string ID_PRUEBA_ANDROID = "ca-app-pub-3940256099942544/5224354917";
    private string ID_PRUEBA_IOS = "ca-app-pub-3940256099942544/1712485313";
    /// <summary>
    /// These origin strings are matched in CreateAndLoadRewardedAd to pick which handlers to
    /// attach; any other value gets only the load handler.
    /// </summary>
    private string ORIGEN_ENERGIA = "ENERGIA";
    private string ORIGEN_INTERVALO = "INTERVALO";
    private string ORIGEN_POST_PARTIDA = "POST_PARTIDA";
    private string gameId = "YOUR_GAME_ID";
    private string placementId = "YOUR_AD_UNIT_ID_ENERGIA";
    private string placementIdIntervalo = "YOUR_AD_UNIT_ID_INTERVALO";
    private string placementIdPostPartida = "YOUR_AD_UNIT_ID_POST_PARTIDA";

    /// <summary>
    /// Each field stays null until its Init method runs. The Mostrar methods and
    /// PubliPostPartidaCargada use it with no null check, so the matching Init must run first.
    /// </summary>
    private RewardedAd energiaRewardedAd;
    private RewardedAd intervaloRewardedAd;
    private RewardedAd postpartidaRewardedAd;

    /// <summary>
    /// menuManager receives the energy and interval outcomes and juego the post-match ones. Each
    /// must be assigned before its ad raises events.
    /// </summary>
    public MenuPrincipalManager menuManager;
    public JuegoManager juego;

    /// <summary>
    /// Start reads these flags only once; an ad left disabled here can still be loaded later by
    /// calling its Init method.
    /// </summary>
    public bool initEnergia;
    public bool initIntervalo;
    public bool initPostPartida;

    // Set by a reward, so the close that follows it does not report the video as not watched.
    bool recompensado;

    // Start is called before the first frame update

    void Start()
    {
        if (initEnergia) {
            InitPubliEnergia();
        }
        if (initIntervalo) {
            InitPubliIntervalo();
        }
        if (initPostPartida)
        {
            InitPubliPostPartida();
        }
    }

    
    public void InitPubliEnergia()
    {

        // Calling this again builds and loads a new ad object, which replaces the one held in the
        // field.
        energiaRewardedAd = CreateAndLoadRewardedAd(placementId, ORIGEN_ENERGIA);

    }

    public void InitPubliIntervalo()
    {

        intervaloRewardedAd = CreateAndLoadRewardedAd(placementIdIntervalo, ORIGEN_INTERVALO);

    }

    public void InitPubliPostPartida()
    {

        postpartidaRewardedAd = CreateAndLoadRewardedAd(placementIdPostPartida, ORIGEN_POST_PARTIDA);

    }

    public RewardedAd CreateAndLoadRewardedAd(string adUnitId, string o)
    {
        // Every handler is subscribed before LoadAd, so events from the load onward reach this
        // component.
        RewardedAd rewardedAd = new RewardedAd(adUnitId);
        rewardedAd.OnAdLoaded += HandleRewardedAdLoaded;
        // These are separate checks, but since the three origins differ, no more than one of them
        // matches.
        if (ORIGEN_ENERGIA.Equals(o))
        {
            rewardedAd.OnUserEarnedReward += HandleVideoVistoEnergia;
            rewardedAd.OnAdFailedToShow += HandleVideoFailedEnergia;
            rewardedAd.OnAdClosed+= HandleVideoClosedEnergia;
        }
        if (ORIGEN_INTERVALO.Equals(o))
        {
            rewardedAd.OnUserEarnedReward += HandleVideoVistoIntervalo;
            rewardedAd.OnAdFailedToShow += HandleVideoFailedIntervalo;
            rewardedAd.OnAdClosed += HandleVideoClosedIntervalo;
        }
        if (ORIGEN_POST_PARTIDA.Equals(o))
        {
            rewardedAd.OnUserEarnedReward += HandleVideoVistoPostPartida;
            rewardedAd.OnAdFailedToShow += HandleVideoFailedPostPartida;
            rewardedAd.OnAdClosed += HandleVideoClosedPostPartida;
        }
        // LoadAd returns before loading finishes, so IsLoaded can still be false right after this
        // method returns.
        AdRequest request = new AdRequest.Builder().Build();
        rewardedAd.LoadAd(request);
        return rewardedAd;
    }

    /// <summary>
    /// The loaded event is ignored; readiness is instead polled through IsLoaded when showing.
    /// </summary>
    public void HandleRewardedAdLoaded(object sender, System.EventArgs args)
    {
    }

    /// <summary>
    /// Logs a "Publi" event with completa true and an empty error. The game is granted the reward
    /// whatever the ad's reward holds.
    /// </summary>
    public void HandleVideoVistoEnergia(object sender, GoogleMobileAds.Api.Reward args)
    {
        recompensado = true;


        string eventName = "Publi";
        Dictionary<string, object> eventParam = new Dictionary<string, object>();

        eventParam.Add("completa", true);
        eventParam.Add("error", "");

        Analytics.CustomEvent(eventName, eventParam);

        menuManager.videoPorEnergaVisto(true);
    }

    /// <summary>
    /// Same steps as the energy reward, but it grants the outcome through
    /// menuManager.videoPorGemasVisto.
    /// </summary>
    public void HandleVideoVistoIntervalo(object sender, GoogleMobileAds.Api.Reward args)
    {
        recompensado = true;


        string eventName = "Publi";
        Dictionary<string, object> eventParam = new Dictionary<string, object>();

        eventParam.Add("completa", true);
        eventParam.Add("error", "");

        Analytics.CustomEvent(eventName, eventParam);

        menuManager.videoPorGemasVisto(true);
    }

    /// <summary>
    /// Post-match rewards go to juego, not menuManager, as do this ad's failure and close outcomes.
    /// </summary>
    public void HandleVideoVistoPostPartida(object sender, GoogleMobileAds.Api.Reward args)
    {
        recompensado = true;


        string eventName = "Publi";
        Dictionary<string, object> eventParam = new Dictionary<string, object>();

        eventParam.Add("completa", true);
        eventParam.Add("error", "");

        Analytics.CustomEvent(eventName, eventParam);

        juego.videoPorGemasVisto(true);
    }

    /// <summary>
    /// A failure to show the energy ad logs "cancelado", the same value as a close without reward.
    /// The other two failure handlers log "fallo al reproducir".
    /// </summary>
    public void HandleVideoFailedEnergia(object sender, GoogleMobileAds.Api.AdErrorEventArgs args)
    {

        string eventName = "Publi";
        Dictionary<string, object> eventParam = new Dictionary<string, object>();

        eventParam.Add("completa", false);
        eventParam.Add("error", "cancelado");

        Analytics.CustomEvent(eventName, eventParam);

        menuManager.videoPorEnergaVisto(false);
    }

    public void HandleVideoFailedIntervalo(object sender, GoogleMobileAds.Api.AdErrorEventArgs args)
    {

        string eventName = "Publi";
        Dictionary<string, object> eventParam = new Dictionary<string, object>();

        eventParam.Add("completa", false);
        eventParam.Add("error", "fallo al reproducir");

        Analytics.CustomEvent(eventName, eventParam);

        menuManager.videoPorGemasVisto(false);
    }

    public void HandleVideoFailedPostPartida(object sender, GoogleMobileAds.Api.AdErrorEventArgs args)
    {

        string eventName = "Publi";
        Dictionary<string, object> eventParam = new Dictionary<string, object>();

        eventParam.Add("completa", false);
        eventParam.Add("error", "fallo al reproducir");

        Analytics.CustomEvent(eventName, eventParam);

        juego.videoPorGemasVisto(false);
    }

    /// <summary>
    /// A close after the reward only ends the video. A close without it reports the video as not
    /// watched, with the same analytics values as a failure to show.
    /// </summary>
    public void HandleVideoClosedEnergia(object sender, System.EventArgs args)
    {
        // Example: the reward sets the flag to true, then this close finds it true, resets it and
        // returns. One view therefore gives one report to the manager.
        if (recompensado)
        {
            recompensado = false;
            return;
        }

        string eventName = "Publi";
        Dictionary<string, object> eventParam = new Dictionary<string, object>();

        eventParam.Add("completa", false);
        eventParam.Add("error", "cancelado");

        Analytics.CustomEvent(eventName, eventParam);

        menuManager.videoPorEnergaVisto(false);
    }

    public void HandleVideoClosedIntervalo(object sender, System.EventArgs args)
    {
        // The flag is shared by all three ads, so a reward from any ad is consumed by the next
        // close of any ad.
        if (recompensado)
        {
            recompensado = false;
            return;
        }

        string eventName = "Publi";
        Dictionary<string, object> eventParam = new Dictionary<string, object>();

        eventParam.Add("completa", false);
        eventParam.Add("error", "cancelado");

        Analytics.CustomEvent(eventName, eventParam);

        menuManager.videoPorGemasVisto(false);
    }

    public void HandleVideoClosedPostPartida(object sender, System.EventArgs args)
    {
        if (recompensado)
        {
            recompensado = false;
            return;
        }

        string eventName = "Publi";
        Dictionary<string, object> eventParam = new Dictionary<string, object>();

        eventParam.Add("completa", false);
        eventParam.Add("error", "cancelado");

        Analytics.CustomEvent(eventName, eventParam);

        juego.videoPorGemasVisto(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// If the ad has not loaded, this call does nothing and no outcome reaches the manager.
    /// </summary>
    public void MostrarPubliEnergia()
    {
        if (energiaRewardedAd.IsLoaded())
        {
            energiaRewardedAd.Show();
        }
    }


    public void MostrarPubliIntervalo()
    {
        if (intervaloRewardedAd.IsLoaded())
        {
            intervaloRewardedAd.Show();
        }
    }

    /// <summary>
    /// Lets the caller find out whether the post-match video is ready before offering it, since
    /// MostrarPubliPostPartida silently does nothing when it is not.
    /// </summary>
    public bool PubliPostPartidaCargada()
    {
        return postpartidaRewardedAd.IsLoaded();
    }

    public void MostrarPubliPostPartida()
    {
        if (postpartidaRewardedAd.IsLoaded())
        {
            postpartidaRewardedAd.Show();
        }
    }

}
