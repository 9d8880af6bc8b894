using UnityEngine;
using UnityEngine.UI;

public class LavelManager : MonoBehaviour {

    public int IndexLevel;

    void Awake()
    {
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

}
