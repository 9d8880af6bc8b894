/*
 * Holds the level state: level objects, students, the typed hint, the countdown, score and the
 * level-up and fail screens. Start reads LevelNumber and PlayerIndex, aims the camera at the
 * chosen bus and sets the timer from mytime. Update ticks the timer through convertToHHMMSS,
 * starts the fail sequence when it runs out, and starts the level-up sequence once BsController
 * sets busReach. The score is kept in PlayerPrefs "TotalScore".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public GameObject[] _Levels;
	public GameObject[] _Civillians;
    public GameObject[] _Child_Celebrating;
    public GameObject[] _Students;
    door _doorController;
    BsController[] _Bus;
	BusSelection selection;

	public bool ChrecterSit;

   
	     int sitCivillianIndex;

    public Text[] AlignText;
    string Message;

    public Canvas LevelUpCanvas;
    public Canvas LevelFailCanvas;
	public int[] mytime;
    public Text timeText;
    public float interval;
    public float sec;
   public int indexLevel;

    public int playerindex;

    public int lavelScore;
    public int totalScore;
    public Text scoreMenu;
    public Text lavelUpScore;
    public Text levelFailScore;
    public bool busReach;


    public GameObject HintWindow;
    public GameObject TimeHint;

    public RCC_Camera rcc_cam;

    void Awake()
    {
        playerindex = PlayerPrefs.GetInt("PlayerIndex");
    }


   

    void Start () {

		_doorController = FindObjectOfType(typeof(door)) as door;
        _Bus = FindObjectsOfType(typeof(BsController)) as BsController[];

        selection = FindObjectOfType(typeof(BusSelection)) as BusSelection;
        // BusSelection activates Bus[PlayerIndex], so the camera follows that same bus.
        rcc_cam.playerCar = selection.Bus[playerindex].transform;

       indexLevel= PlayerPrefs.GetInt("LevelNumber");
        
        for (int i=0;i<_Levels.Length;i++)
		_Levels[i].SetActive(false); 

        for (int i=0; i<AlignText.Length; i++)
        {
            AlignText[i].enabled = false;
        }

        _Students[indexLevel - 1].SetActive(true);

        for (int i = 0; i < _Child_Celebrating.Length; i++)
        {
            _Child_Celebrating[indexLevel - 1].SetActive(true);
        }

        // mytime holds each level's time limit in seconds, indexed from level 1.
        interval=mytime[indexLevel-1];
        LevelUpCanvas.gameObject.SetActive(false);
        LevelFailCanvas.gameObject.SetActive(false);

        HintWindow.SetActive(true);

        // Types the text of AlignText[indexLevel-1] into AlignText[indexLevel], so AlignText needs
        // indexLevel+1 entries. Example: on level 2, AlignText[1]'s text appears in AlignText[2].
        AlignText[indexLevel].enabled = true;
        Message = AlignText[indexLevel-1].text;
        AlignText[indexLevel].text = string.Empty;
        StartCoroutine(Wait_Hint());
        StartCoroutine(Wait_Hint_Remove());

        totalScore = PlayerPrefs.GetInt("TotalScore");
        scoreMenu.text = totalScore.ToString();

		lavelScore = 780;
        if(indexLevel == 1)
        {

        }
        TimeHint.SetActive(false);
        // Odd levels show the time hint after 30 seconds, for 3 seconds.
        if (indexLevel % 2 != 0)
        {
            StartCoroutine(Wait_TimeHint_Remove());
        }

        

    }
	
	// Update is called once per frame
	void Update () {

        if (busReach)
        {
            StartCoroutine(LavelUpCor());
        }

		// interval goes below 0 only after convertToHHMMSS subtracts past zero. Clamping it to 0
		// makes both checks false afterwards, so the fail coroutine starts once.
		if(interval<0) { 
            interval=0;
		   StartCoroutine(LavelFaildCor());
			
		}

		// The countdown advances only inside convertToHHMMSS, and only while time is left. The
		// text shows the value from before this frame's subtraction.
		if(interval>0)
            timeText.text=convertToHHMMSS(interval);

        if (ChrecterSit)
        {
            ChrecterSit = false;
        }
        

	}
	
	void OnTriggerEnter(Collider col)
	{
		// Reads the tag of _Civillians[2], so the array needs at least three entries.
		if(_Civillians[2].tag=="InTarget")
		{
			_doorController.closeDoor=true;
		}
	}



    /// <summary>
    /// Also lowers interval and stores its floor in sec. Example: seconds 125.4 gives secs 5.4,
    /// minutes 2 and hours 0, which returns "02:05".
    /// </summary>
    public string convertToHHMMSS(float seconds)
	{
        interval -= Time.deltaTime;
        sec = Mathf.FloorToInt(interval);
		float secs = seconds % (60);
		float minutes = Mathf.Floor((seconds % (3600)) / 60); 
		float hours = Mathf.Floor(seconds / 3600);
		string HH = hours == 0 ? string.Empty : doubleDigitFormat((uint) hours) + ":";
		string MM = minutes > 0 ? doubleDigitFormat((uint) minutes) : "00"; 
		string SS = secs > 0 ? ":" + doubleDigitFormat((uint) secs) : ":00"; 
		return HH + MM + SS; 
	} 
	 
	/// <summary>
	/// Pads single digits, so 7 becomes "07" and 12 stays "12".
	/// </summary>
	private string doubleDigitFormat(uint value) 
	{ 
		if (value > 9) 
			return value.ToString(); 
		return "0" + value.ToString(); 
	}

    /// <summary>
    /// busReach stays true, so a copy starts every frame. Each copy shows the total plus 780 but
    /// saves the total plus 1010. Example: a total of 1000 shows 1780 and stores 2010.
    /// </summary>
    IEnumerator LavelUpCor()
    {
        yield return new WaitForSeconds(7);

        foreach (BsController bus in _Bus)
        {
        }

        yield return new WaitForSeconds(0.5f);
        LevelUpCanvas.gameObject.SetActive(true);
        lavelUpScore.text =  (totalScore + lavelScore).ToString();
        PlayerPrefs.SetInt("TotalScore", totalScore + lavelScore+ 230);
       
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 0.0001f;
    }

    IEnumerator LavelFaildCor()
    {
        yield return new WaitForSeconds(1);
        LevelFailCanvas.gameObject.SetActive(true);
        levelFailScore.text = totalScore.ToString();
        yield return new WaitForSeconds(1.5f);

    }

    /// <summary>
    /// Adds one letter per pass, with at least a frame plus 0.001 seconds between letters.
    /// </summary>
    IEnumerator Wait_Hint()
    {
        foreach (char letter in Message.ToCharArray())
        {
            AlignText[indexLevel].text += letter;

           
            yield return 0;

            yield return new WaitForSeconds(0.001f);
        }
    }

    IEnumerator Wait_Hint_Remove()
    {
        yield return new WaitForSeconds(7);
        HintWindow.SetActive(false);
    }

    public void Pause()
    {
        HintWindow.SetActive(false);
        Time.timeScale = 0.0001f;
    }

    IEnumerator Wait_TimeHint_Remove()
    {
        
        yield return new WaitForSeconds(30);
        TimeHint.SetActive(true);
        yield return new WaitForSeconds(3);
        TimeHint.SetActive(false);
    }
}
