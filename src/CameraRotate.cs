using UnityEngine;

public class CameraRotate : MonoBehaviour {
    public Transform target;
    Vector3 point;
    public float speedMod = 0.3f;

    // Use this for initialization
    void Start () {
    }

    void OnEnable()
    {
        
    }


    void FixedUpdate()
    {
        point = target.transform.position;
        transform.LookAt(point);
        // Orbits the target at 10 degrees per second around the world up axis after turning to
        // face it.
        transform.RotateAround(point, new Vector3(0, 1, 0), 10 * Time.deltaTime);
        // Rotate the camera every frame so it keeps looking at the target

    }
}
