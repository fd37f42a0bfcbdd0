using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Places this object one unit in front of the main camera, along its forward direction, once at
/// start.
/// </summary>
public class KGFButtonBlocker : MonoBehaviour
{
  private void Start() {
    ((Component) this).gameObject.transform.position = ((Component) Camera.main).transform.position + ((Component) Camera.main).transform.forward;
  }
}
