using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

    int levelIndex;

    // Use this for initialization
    void Awake () {

        levelIndex = PlayerPrefs.GetInt("LevelNumber");
	}

    // Use this for initialization
    void Start()
    {
        // Loads the scene named "MainScene" straight away; the wait coroutine is never started
        // here.
        Application.LoadLevel("MainScene");
    }

    // Update is called once per frame
    void Update () {
	
	}


    IEnumerator wait()
    {
        yield return new WaitForSeconds(5);
        Application.LoadLevel("InAppPurchase");
    }
}
