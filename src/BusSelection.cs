using UnityEngine;

public class BusSelection : MonoBehaviour {

	public GameObject[] Bus;
    public Transform[] StudentTargets;

	// Use this for initialization
	void Start () {

        for(int i=0;i<Bus.Length;i++)
        {
            Bus[i].SetActive(false);
        }
        // The saved player index picks which bus stays active; it must lie within the Bus array.
        int playerIndex = PlayerPrefs.GetInt("PlayerIndex");
        Bus[playerIndex].SetActive(true);

	}




	// Update is called once per frame
	void Update () {

	}
}
