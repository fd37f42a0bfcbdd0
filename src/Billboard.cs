/*
 * Turns the object each frame so that it faces the way the main camera faces, with the camera's up
 * vector as up.
 */
using UnityEngine;
public class Billboard : MonoBehaviour
{
	private void Start() {}
	private void Update()
	{
		transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward,
						 Camera.main.transform.rotation * Vector3.up);
	}
}
