// Stand-ins for the car physics asset's components: no driving and no camera work, only what the
// game switches and sets.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { }

public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
}
