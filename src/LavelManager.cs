using UnityEngine;
using UnityEngine.UI;

public class LavelManager : MonoBehaviour {

    public static LavelManager ins;

    public int IndexLevel;

    void Awake()
    {
        ins = this;
        // Awake sets CurrentLevel to 1 every time, so Start always reads 1.
        PlayerPrefs.SetInt("CurrentLevel", 1);
    }

    // Use this for initialization
    void Start () {
        IndexLevel = PlayerPrefs.GetInt("CurrentLevel");
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Saves, under a key of the level being played, the value it was completed with.
    /// </summary>
    public void LevelCompleted(int value)
    {
        PlayerPrefs.SetInt("LevelCompleted" + PlayerPrefs.GetInt("LevelNumber"), value);
    }

}
