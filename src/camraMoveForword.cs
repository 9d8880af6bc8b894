/*
 * Pushes this object along the main camera's forward direction each frame while easing the
 * camera's field of view toward 80.
 */
using UnityEngine;

public class camraMoveForword : MonoBehaviour
{

	#region Public Variables

	public Transform cameraTransorm;
	public float movSpeed = 20;
	#endregion

	#region Default State Unity Methods
	#region Start Metohd
	private void Start()
	{
		cameraTransorm = Camera.main.transform;
	}
	#endregion

	#region Update Method
	private void Update()
	{
		this.gameObject.transform.position += cameraTransorm.forward * (Time.deltaTime * movSpeed);
		// This closes 2×deltaTime of the remaining gap each frame: at 0.02s per frame, a field of
		// view of 60 becomes 60.8.
		Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, 80f, 2f * Time.deltaTime);
	}
	#endregion
	#endregion
}
