using UnityEngine;

/// <summary>
/// The in-app purchase screen's component; the civilians look it up and call nothing on it.
/// </summary>
public class Purchase : MonoBehaviour {
}
