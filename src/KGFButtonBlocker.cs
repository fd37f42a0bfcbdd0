/*
 * Places this object one unit in front of the main camera at start.
 */
using UnityEngine.UI;
using UnityEngine;

public class KGFButtonBlocker : MonoBehaviour
{
  private void Start() {
    gameObject.transform.position = Camera.main.transform.position + Camera.main.transform.forward;
  }
}
