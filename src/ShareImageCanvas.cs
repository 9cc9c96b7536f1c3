/*
 * Shares a screenshot of the current screen. ButtonShare logs an analytics event, hides the
 * sprites and texts under objetosHide, shows and translates objetosShow, and then at the end of
 * the frame writes a PNG to persistentDataPath and opens an Android send intent for it. On Android
 * the hidden items come back in postFoto when the app resumes after the share screen. The iOS
 * methods share through socialSharing and call postFoto right away or once polling sees
 * imagenGenerada. isProcessing blocks a new share until postFoto has run.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms.Impl;

public class ShareImageCanvas : MonoBehaviour
{
    private bool isProcessing;
    [SerializeField] private SocialSharing socialSharing;
    public List<GameObject> objetosHide;
    private List<EasyFontTextMesh> textosHide;
    public List<GameObject> objetosShow;
    [SerializeField] private Texture2D texture2D;
    public string mensaje;
    public string TagAnalytics;

    private void Start()
    {
        textosHide = new List<EasyFontTextMesh>();
    }

    public void ButtonShare()
    {
        if (!isProcessing)
        {
            // Analytics
            var eventName = "Compartir";
            var eventParameters = new Dictionary<string, object>();
            eventParameters.Add("boton", TagAnalytics);
            eventParameters.Add("so", "Android");
            Analytics.CustomEvent(eventName, eventParameters);

            preFoto();
            // The coroutine waits for the end of the frame, so the capture already shows the
            // objects changed by preFoto.
            StartCoroutine(ShareScreenshot());
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            postFoto();
        }
    }

    public IEnumerator ShareTextureIOS()
    {
        yield return new WaitForEndOfFrame();
        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();

        socialSharing.ShareTexture2D(LM.Text(mensaje), screenShot);
        Debug.Log("SI2");
        postFoto();
    }

    public void ShareScreenshotIOS()
    {
        socialSharing.ShareScreenshot("");
        // Checks every second and stops repeating once the image has been made.
        InvokeRepeating("HaGuardadoImgIOS", 1, 1);
    }

    public void HaGuardadoImgIOS()
    {
        if (socialSharing.imagenGenerada)
        {
            CancelInvoke("HaGuardadoImgIOS");
            Debug.Log("SI3");
            postFoto();
        }
    }

    public IEnumerator ShareScreenshot()
    {
        yield return new WaitForEndOfFrame();

        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();

        byte[] bytes = screenShot.EncodeToPNG();
        // The PNG bytes have already been taken, so the texture can be freed before the file is
        // written.
        Destroy(screenShot);
        // The name has one-second resolution, so two shares in the same second write to the same
        // file.
        string filename = Path.Combine(Application.persistentDataPath,
            System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(filename, bytes);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filename);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), LM.Text(mensaje) ?? "");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
        // The later setType replaces the earlier "text/plain", so the intent goes out as
        // image/png.
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    private void preFoto()
    {
        isProcessing = true;
        // A fresh list each time, so only the texts hidden by this share are shown again.
        textosHide = new List<EasyFontTextMesh>();
        foreach (GameObject h in objetosHide)
        {
            foreach(EasyFontTextMesh t in h.GetComponentsInChildren<EasyFontTextMesh>())
            {
                textosHide.Add(t);
                t.gameObject.SetActive(false);
            }
            // Text objects are hidden one by one, and then the object's own SpriteRenderer is
            // disabled.
            Debug.Log("COUNT: " + textosHide.Count);
            h.GetComponent<SpriteRenderer>().enabled = false;
        }
        
        foreach (GameObject s in objetosShow)
        {
            s.SetActive(true);
            s.GetComponent<EasyFontTextMesh>().Text = LM.Text(s.GetComponent<EasyFontTextMesh>().Text);
        }
    }

    private void postFoto()
    {
        // The list is null only before Start has run; then only the flag is cleared.
        if (textosHide == null)
        {
            isProcessing = false;
            return;
        }
        foreach (var tt in textosHide)
        {
            Debug.Log("2: " + tt.Text);
            tt.gameObject.SetActive(true);
        }
        textosHide.Clear();
        foreach (GameObject h in objetosHide)
        {
            h.GetComponent<SpriteRenderer>().enabled = true;
        }
        foreach (GameObject s in objetosShow)
        {
            s.SetActive(false);
        }
        isProcessing = false;
    }
}
