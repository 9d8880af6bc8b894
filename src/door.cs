/*
 * Drives a door animation from two one-shot flags that other scripts set. When Update sees a flag,
 * it plays the hydraulic clip at the door, clears the flag and starts a coroutine that plays the
 * Open or Close animation state one second later. Closing also empties the pBar fill of every bus
 * controller gathered at Start.
 */
using UnityEngine;
using System.Collections;

public class door : MonoBehaviour {

	#region Public Variables
		public Animator anim;
		public bool openDoor;
		public bool closeDoor;
		public AudioClip hydrolic;
	#endregion

	#region Private Variables
		private AudioSource audio;
		private BsController[] bus;
	#endregion

	#region Start Method
		void Start ()
		{
				bus = FindObjectsOfType(typeof(BsController)) as BsController[];
				audio = GetComponent<AudioSource>();
				anim = GetComponent<Animator>();
				anim.Play("Idle");
		}
	#endregion

	#region Update Method
		void Update ()
		{
				if(openDoor == true)
				{
						AudioSource.PlayClipAtPoint(hydrolic, transform.position);
						StartCoroutine(WaitForOpenDoor());
						// The flag is cleared at once so the sound and coroutine start only once
						// per request rather than every frame.
						openDoor = false;
				}
				if(closeDoor == true)
				{
						foreach ( BsController b in bus ) {
								b.pBar.fillAmount = 0;
						}
						AudioSource.PlayClipAtPoint(hydrolic, transform.position);
						StartCoroutine(WaitForCloseDoor());
						closeDoor = false;
				}
		}
	#endregion

	#region Wait for open Coroutine
		IEnumerator WaitForOpenDoor ()
		{
				yield return new WaitForSeconds (1);
				anim.Play("Open");
		}
	#endregion

	#region Wait for close Coroutine
		IEnumerator WaitForCloseDoor ()
		{
				yield return new WaitForSeconds (1);
				anim.Play("Close");
		}
	#endregion
}
