/*
 * Runs the main menu. Start hides three buttons and reveals them half a second apart, stops the
 * camera's forward move after 20 seconds, sets timeScale back to 1, matches the volume icon to the
 * current volume, shows the saved total score and initializes the ads singleton. Escape opens the
 * rate window. Rate later leads to the exit window, and exit now quits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameStart : MonoBehaviour {

    public GameObject RateWind;
    public GameObject ExitWind;
    public GameObject VolumeButton;


    public Sprite VolumeOff;
    public Sprite VolumeOnB;

    public Text Scoretxt;

    public AudioClip Sound_Touch;

    bool VolumeTrig;

    public Button rate, vol, mor;
    public Camera cam;


    // Use this for initialization
    void Start () {

        mor.gameObject.SetActive(false);
        vol.gameObject.SetActive(false);
        rate.gameObject.SetActive(false);

        StartCoroutine(ButtonDely_Cor());
        StartCoroutine(CamWait_Cor());

        // The level screens in GameController and GuiControl leave timeScale near zero, and it
        // stays that way across scene loads.
        Time.timeScale = 1;

        VolumeTrig = AudioListener.volume > 0;
        if (!VolumeTrig)
            VolumeButton.gameObject.GetComponent<Image>().sprite = VolumeOff;

        ExitWind.SetActive(false);

        Scoretxt.text = PlayerPrefs.GetInt("TotalScore").ToString();

        ConsoliAds.Instance.initialize(true);

    }

    public void PlaySound()
    {

        AudioSource.PlayClipAtPoint(Sound_Touch, transform.position);

    }

    // Update is called once per frame
    void Update () {
	    
        //back key    
        if(Input.GetKeyDown(KeyCode.Escape))
        {
           Exit();
        }

    }

    public void PlayLevel()
    {
        PlaySound();
        // Shows an interstitial ad, then loads the InAppPurchase scene by name.
        ConsoliAds.Instance.ShowInterstitial(0);
        Application.LoadLevel("InAppPurchase");
    }

    public void Rate()
    {
        PlaySound();
        // Opens the game's store listing.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.kids.school");
    }

    public void More()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void Exit()
    {
        PlaySound();
        RateWind.SetActive(true);
    }

    public void RateLater()
    {
        PlaySound();

        RateWind.SetActive(false);
        ExitWind.SetActive(true);

    }

    public void RateNow()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.kids.school");

        RateWind.SetActive(false);
    }

    public void ExitNow()
    {
        PlaySound();
        Application.Quit();
    }

    public void ExitLater()
    {
        PlaySound();
        ExitWind.SetActive(false);
    }

    public void Volume_Button()
    {
        PlaySound();
        // VolumeTrig starts as whether sound is on in Start, so the first press mutes all audio
        // through AudioListener.volume, or restores it when the player muted it before.
        VolumeTrig = !VolumeTrig;

        if (VolumeTrig == true)
        {
            AudioListener.volume = 1;
            VolumeButton.gameObject.GetComponent<Image>().sprite = VolumeOnB;
        }
        else
        {
            AudioListener.volume = 0;
            VolumeButton.gameObject.GetComponent<Image>().sprite = VolumeOff;
        }

    }

    IEnumerator ButtonDely_Cor()
    {
        vol.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        rate.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        mor.gameObject.SetActive(true);
    }

    IEnumerator CamWait_Cor()
    {
        yield return new WaitForSeconds(20);
        // After 20 seconds, turns off the camraMoveForword component on the menu camera.
        cam.GetComponent<camraMoveForword>().enabled = false;
    }

}
