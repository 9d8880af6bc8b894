/*
 * Acts as a trigger that reacts when an object tagged LastCivilian enters it. It asks the door to
 * close, tells the LookAt component to switch to its next target, and two seconds later sets
 * CivilianSit on the bus controller. Each reference is looked up once at Start, taking one found
 * instance per type.
 */
using UnityEngine;
using System.Collections;

public class targetReached : MonoBehaviour {

	#region Private Variables
		private door 							_door;
		private BsController 				_BusControl;
		private GameController 			_controller;
		private CevillionControl[] 	civillian;
		private LookAt 							_lookAt;
	#endregion

	#region Start Method
		void Start ()
		{
				_door 				= FindObjectOfType(typeof(door)) as door;
				_BusControl 	= FindObjectOfType(typeof(BsController)) as BsController;
				_controller 	= FindObjectOfType(typeof(GameController)) as GameController;
				civillian 		= FindObjectsOfType(typeof(CevillionControl)) as CevillionControl[];
				_lookAt 			= FindObjectOfType(typeof(LookAt)) as LookAt;
				
		}
	#endregion

	#region Update Method
		void Update ()
		{
	        
		}
	#endregion

	#region Trigger Method
		void OnTriggerEnter (Collider col)
		{
				if(col.gameObject.tag == "LastCivilian")
				{
						_door.closeDoor = true;
						StartCoroutine(Wait());
						_lookAt.LookAtNext = true;
				}
		}
	#endregion

	#region Wait Method
		IEnumerator Wait ()
		{
				// This two-second delay runs alongside the door's own one-second close delay.
				yield return new WaitForSeconds (2);
				_BusControl.CivilianSit = true;
		}
	#endregion
}
