using UnityEngine;

/// <summary>
/// Keeps the camera it sits on height above and distance behind its target; mainGameScript sets
/// distance and height for the kind of building being placed.
/// </summary>
public class cameraScript : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float height = 5;
	
	void Update ()
	{
		transform.position = target.position + new Vector3(0, height, -distance);
	}
}
