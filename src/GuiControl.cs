/*
 * Handles the in-level buttons. Start caches every BsController. Pause shows the pause window,
 * disables each bus's car controller component and nearly stops time; Resume reverses all three.
 * Restart reloads the current scene, and lavelSlection records the level's completion before
 * returning to level selection.
 */
using UnityEngine;

public class GuiControl : MonoBehaviour {
   
	public AudioClip btn_Sound; 
	public GameObject pausWindow;
    public GameObject hintWindow;
    public GameObject TimeHint;

    BsController[] Bus;

	// Use this for initialization
	void Start () {

        Bus = FindObjectsOfType(typeof(BsController)) as BsController[];

	}
	
	// Update is called once per frame
	void Update () {}

    public void MainMenu()
    {
        PlaySound();
        Application.LoadLevel("MainMenu");
    }

    public void Restart()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
        PlaySound();
        // Time.timeScale is global and survives the reload, so it must be restored here or the
        // restarted level stays nearly frozen.
        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1;
    }

    public void HomeButton()
    {
        PlaySound();
        Application.LoadLevel("MainMenu");
    }

    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.kids.school");
    }
    
    public void PlaySound(){
		
		AudioSource.PlayClipAtPoint (btn_Sound, transform.position);
	}

    public void lavelSlection() {

        // Stores 3 under "LevelCompleted" plus LevelNumber; for example, level 4 writes
        // LevelCompleted4 = 3. LavelManager.ins must already be set by a LavelManager's Awake. The
        // method also reports a level-up analytics event.
        LavelManager.ins.LevelCompleted(3);
        Application.LoadLevel("LevelSelection");
        ConsoliAds.Instance.ShowInterstitial(1);
        firebase.f_base.AnalyticsLevelUp();
    }

    public void Pause()
    {
        PlaySound();
        pausWindow.SetActive(true);

        foreach (BsController bus in Bus)
        {
            bus.GetComponent<RCC_CarControllerV3>().enabled = false;
        }
        // Uses a tiny timeScale rather than 0, and Resume restores it to 1.
        Time.timeScale = 0.00001f;
    }

    public void Resume()
    {
        Time.timeScale = 1;
        PlaySound();
        pausWindow.SetActive(false);

        foreach (BsController bus in Bus)
        {
            bus.GetComponent<RCC_CarControllerV3>().enabled = true;
        }
   
        
    }

    public void HintWindow_remove()
    {
        PlaySound();
        hintWindow.SetActive(false);
    }

    public void TimeHintWindow_remove()
    {
        PlaySound();
        TimeHint.SetActive(false);
    }
    
}
