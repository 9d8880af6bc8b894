/*
 * Releases the drop-off characters. Start hides them all. While dropCivilias is true, Update
 * starts WaitToDrop, which after 2 seconds activates characters and sends every active
 * "DropCivilian" object to DropCivillianTarget. Level 1 uses the first three characters; other
 * levels use all of them and then scale firstTarget. changePos keeps firstTarget on the current
 * level's drop target.
 */
using UnityEngine;
using System.Collections;

public class DropChrecterController : MonoBehaviour {

	UnityEngine.AI.NavMeshAgent agent;
	public GameObject[] dropChrecters;
    public GameObject[] dropTargts;
    public GameObject firstTarget;
	public bool dropCivilias;
    public bool changePos;

    GameController _controller;
    // Use this for initialization
    void Start () {

        _controller  = FindObjectOfType(typeof(GameController)) as GameController;


        for (int i=0;i<dropChrecters.Length;i++)
		{
			dropChrecters[i].SetActive(false);
		}
        
	}

    // Update is called once per frame
    void Update()
    {

        if (dropCivilias)
        {
            // BsController holds dropCivilias true for 5 seconds, so a copy starts every frame in
            // that window and each repeats the same activation.
            StartCoroutine(WaitToDrop());
        }

        if(changePos)
        {
            // indexLevel is 1-based, so level 1 uses dropTargts[0].
            firstTarget.transform.position = dropTargts[_controller.indexLevel-1].transform.position;
        }


    }

    IEnumerator WaitToDrop()
    {
        yield return new WaitForSeconds(2);

        if (_controller.indexLevel == 1)
        {
            // Level 1 needs at least three entries in dropChrecters.
            for (int i = 0; i < 3; i++)
            {
                dropChrecters[i].SetActive(true);

                // The tag search runs once per activated character and finds only active objects,
                // so each pass re-targets all characters activated so far.
                GameObject[] WalkChildren = GameObject.FindGameObjectsWithTag("DropCivilian");

                foreach (GameObject child in WalkChildren)
                {
                    child.GetComponent<Animator>().Play("Walk");

                    child.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(GameObject.Find("DropCivillianTarget").transform.position);
                }
            }
        }
        else
        {
            for (int i = 0; i < dropChrecters.Length; i++)
            {
                dropChrecters[i].SetActive(true);

                GameObject[] WalkChildren = GameObject.FindGameObjectsWithTag("DropCivilian");

                foreach (GameObject child in WalkChildren)
                {
                    child.GetComponent<Animator>().Play("Walk");

                    child.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(GameObject.Find("DropCivillianTarget").transform.position);
                }
            }

            yield return new WaitForSeconds(1);
            firstTarget.transform.localScale = new Vector3(4,1,4);
        }




    }
}
