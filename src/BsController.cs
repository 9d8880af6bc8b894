/*
 * Places the player's bus at the current level's start and runs the pickup and drop-off sequence
 * from trigger and collision events. PlayerPrefs "LevelNumber", read in Awake, picks the start
 * pose, the number of pickup stops and the first pickup marker. A "parking" trigger freezes the
 * bus, opens the door, sends civilians walking and reveals the next pickup. A "Drop" trigger
 * starts drop-off and sets GameController.busReach. Wall hits drain hBar and cost score, and
 * Update shows the fail canvas once hBar is nearly empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BsController : MonoBehaviour {
    public Camera rccCam;
    public Camera frontCam;


	door _doorcontroller;
    CevillionControl[] _civilControll;
	targetReached _target;
	DropChrecterController _dropChrecters;
	GameController _controller;
	LookAt _look;
	public GameObject[] _busPos;
    public int[] _HomeToVisit;
	public int counter;
    public int temp;
    public int temp2;

	public GameObject outerTarget;
    public GameObject ramp;

    public int indexLevel;
	public Canvas colusionScore;

    public Image hBar;
    public Image pBar;
    public GameObject pbarImage;

    public Canvas LevelFailCanvas;

    public bool CivilianSit;
    public bool isReached;
    public bool busIsReached;
    public bool parked;
    public bool dParked;
    public bool sit;

	public Component[] components;



    /// <summary>
    /// Reads the level in Awake so Start can use it. The level is 1-based, so it must be at least 1
    /// and fit _busPos and _HomeToVisit.
    /// </summary>
    void Awake(){
        indexLevel = PlayerPrefs.GetInt("LevelNumber");
 
    }
    // Use this for initialization
    void Start () {

		this.gameObject.transform.position=_busPos[indexLevel-1].transform.position;
		this.gameObject.transform.rotation=_busPos[indexLevel-1].transform.rotation;

        // counter holds the pickup stops left. temp and temp2 start at the level number: temp
        // rises with each pickup, and temp2 is the index of the next pickup marker in
        // LookAt._PickParkings.
        counter = _HomeToVisit[indexLevel-1];
        temp = indexLevel;
        temp2 = indexLevel;


         // Starts in driving state: follow camera on, front camera off, ramp hidden, health bar
         // full and parking bar empty.
         ramp.SetActive(false);
		 frontCam.enabled=false;
         colusionScore.gameObject.SetActive(false);
        hBar.fillAmount = 1;
        pBar.fillAmount = 0;
        pbarImage.SetActive(false);

        

        // The lookups run in Start, so these objects must already be in the scene;
        // FindObjectOfType returns the first match.
        _doorcontroller = FindObjectOfType(typeof(door)) as door;
        _civilControll = FindObjectsOfType(typeof(CevillionControl)) as CevillionControl[];
		_controller= FindObjectOfType(typeof(GameController)) as GameController;
		_target = FindObjectOfType(typeof(targetReached)) as targetReached;
        _dropChrecters = FindObjectOfType(typeof(DropChrecterController)) as DropChrecterController;
		_look = FindObjectOfType(typeof(LookAt)) as LookAt;
	}

	// Update is called once per frame
	void Update () {

        // While a flag stays true, each frame starts ParkingBar_Cor, which adds that frame's
        // deltaTime to pBar before it waits. The bar fills about one unit per second, and twice as
        // fast if both flags are set.
        if(parked)
        {
            StartCoroutine(ParkingBar_Cor());
        }

        if (dParked)
        {
            StartCoroutine(ParkingBar_Cor());
        }

        // The flag is cleared after one use, so the return to the follow camera and the unfreezing
        // run once each time it is raised.
        if (CivilianSit)
        {
            rccCam.enabled = true;
            frontCam.enabled = false;

            this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            ramp.SetActive(false);

            CivilianSit = false;
           
        
        }

        // hBar starts at 1 and each wall hit takes 0.2, so five hits bring it to about 0, under
        // this threshold.
        if(hBar.fillAmount < 0.01f)
        {
            _controller.LevelFailCanvas.gameObject.SetActive(true);
            this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            StartCoroutine(timeScale_Cor());
        }

        if(pBar.fillAmount == 1)
        {
            pbarImage.SetActive(false);
        }
	}

    void OnTriggerEnter(Collider col)
    {

        // Each pickup counts counter down and temp up. Example: on level 2 with 3 stops, the first
        // stop gives counter 2 and temp 3.
        if (col.gameObject.tag == "parking")
        {
            pbarImage.SetActive(true);
            parked = true;
            busIsReached = true;
            counter--;
            temp++;

            // The tag search finds only active objects, so hiding this marker leaves the next
            // search to other markers.
            GameObject.FindGameObjectWithTag("parking").SetActive(false);
            this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;


            // Raises timeToSit on every CevillionControl under each level object, which makes them
            // walk to InsideTarget.
            for (int a = 0; a < _controller._Levels.Length; a++)
            {

                components = _controller._Levels[a].GetComponentsInChildren<CevillionControl>();
                foreach (CevillionControl civilian in components)
                {
                    civilian.timeToSit = true;
                }
            }
            

            ramp.SetActive(true);
            rccCam.enabled = false;
            frontCam.enabled = true;
          
            _doorcontroller.openDoor = true;

            // While stops remain, reveals the next pickup marker and advances temp2. Example: on
            // level 2, the first stop shows _PickParkings[2] and sets temp2 to 3.
            if (counter != 0)
            {
                _look._PickParkings[temp2].gameObject.SetActive(true);
                temp2++;
            }


            // After the first stop temp is indexLevel+1, so this runs from the second stop on.
            // Example: on level 1, the second stop has temp 3 and activates _Students[1].
            if (temp >= indexLevel + 2)
            {
                _controller._Students[temp - 2].SetActive(true);
            }
        
        }



        if (col.gameObject.tag == "Drop")
        {
            // Clears parked so that only dParked keeps filling the bar.
            parked = false;
            pbarImage.SetActive(true);
            dParked = true;
            _controller.busReach = true;
            isReached = true;


            rccCam.enabled = false;
            frontCam.enabled = true;
			this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			GameObject.FindGameObjectWithTag("Drop").SetActive(false);

            // WaitToIdle raises DropChrecterController.dropCivilias for 5 seconds.
            StartCoroutine(WaitToIdle());

           _doorcontroller.openDoor = true;
            ramp.SetActive(true);
        }



    }


    void OnCollisionEnter(Collision col)
    {
        // Each wall hit shows the score popup, takes 50 from the total and 0.2 from health.
        if (col.gameObject.tag == "Walls")
        {
            StartCoroutine(ScoreCortin());
            hBar.fillAmount -= 0.2f;
        }
    }

    IEnumerator WaitToIdle()
    {
        _dropChrecters.dropCivilias = true;
        yield return new WaitForSeconds(5);
        _dropChrecters.dropCivilias = false;
    }

    IEnumerator ScoreCortin()
    {
        colusionScore.gameObject.SetActive(true);
        _controller.totalScore -= 50;
        yield return new WaitForSeconds(1);
        colusionScore.gameObject.SetActive(false);
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the near-zero timeScale applies one second after
    /// failing.
    /// </summary>
    IEnumerator timeScale_Cor()
    {
        yield return new WaitForSeconds(1);
        Time.timeScale = 0.0001f;
    }

    IEnumerator ParkingBar_Cor()
    {
        pBar.fillAmount = pBar.fillAmount + Time.deltaTime;
        yield return new WaitForSeconds(1);
    }


}
