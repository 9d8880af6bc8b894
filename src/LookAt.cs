/*
 * Turns this object toward the bus's next stop. Start shows only the current level's pickup and
 * drop markers. Update reads BsController.counter and temp: while pickups remain, it faces
 * _PickParkings[temp-1] and hides the drop marker; once counter reaches 0, it shows the level's
 * drop marker and faces it.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {

	GameController controllr;
	BsController bus;
    public Transform[] _PickParkings;
	public Transform[] _DropParkings;
    public GameObject[] _Students;

    public int lavelno;
    public bool LookAtNext;


    // Use this for initialization
    void Start () {

        lavelno=PlayerPrefs.GetInt("LevelNumber");
		controllr = FindObjectOfType(typeof(GameController)) as GameController;
		bus = FindObjectOfType(typeof(BsController)) as BsController;

        for (int i=0;i<_PickParkings.Length;i++)
        {
            _PickParkings[i].gameObject.SetActive(false);
        }

        // Each pass activates the same marker, so only index lavelno-1 ends up shown.
        for (int i = 0; i < _PickParkings.Length; i++)
        {
            _PickParkings[lavelno-1].gameObject.SetActive(true);
        }
		
		
		for(int i=0;i<_DropParkings.Length;i++)
		{
			_DropParkings[i].gameObject.SetActive(false);
		}

		for(int i=0;i<_DropParkings.Length;i++)
		{
			_DropParkings[lavelno-1].gameObject.SetActive(true);
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {

        if (bus.counter != 0)
        {
            // Example: on level 2, temp starts at 2, so it faces _PickParkings[1]. After one stop
            // temp is 3, so it faces _PickParkings[2], which BsController has just revealed.
            transform.LookAt(_PickParkings[bus.temp-1]);
        }

		if(bus.counter>0)	
		{
			_DropParkings[controllr.indexLevel-1].gameObject.SetActive(false);
		}
		
		// counter reaches 0 after the last pickup, so the drop marker appears only then.
		if(bus.counter<=0){
			_DropParkings[controllr.indexLevel-1].gameObject.SetActive(true);
				transform.LookAt(_DropParkings[controllr.indexLevel-1]);
		}



	}
}
