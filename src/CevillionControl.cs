/*
 * Walks a civilian into the bus once timeToSit is raised, then removes it. While the flag is on,
 * each frame plays Walk, enables the NavMeshAgent and sets its destination to the object named
 * InsideTarget. Entering an "InTarget" trigger deactivates the civilian and raises
 * GameController.ChrecterSit.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class CevillionControl : MonoBehaviour {


	public Animator anim;
	private UnityEngine.AI.NavMeshAgent agent;
	public GameObject Astar;
	public bool timeToSit;
    public int counter;


	GameController _gamePlayController;
    Purchase _purchase;
    BsController _bus;
    // Use this for initialization
    void Start () {

		_gamePlayController=FindObjectOfType(typeof(GameController)) as GameController;
        _purchase = FindObjectOfType(typeof(Purchase)) as Purchase;
        _bus = FindObjectOfType(typeof(BsController)) as BsController;
    
        anim = this.gameObject.GetComponent<Animator>();
		
	}
	
	// Update is called once per frame
	void Update () {

        // Nothing here clears timeToSit, so the animation restart and the name lookup repeat every
        // frame until the object is deactivated.
        if (timeToSit)
        {
          
            anim.Play("Walk");

            this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
            this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(GameObject.Find("InsideTarget").transform.position);
            
			

        }
        
      

	}
	


    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "InTarget")
        {
            // Deactivating stops Update, which ends the per-frame walking.
            this.gameObject.SetActive(false);
			 
          _gamePlayController.ChrecterSit=true;




        }
    }

    

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1);
      this.gameObject.SetActive(false);
       
    }
}
