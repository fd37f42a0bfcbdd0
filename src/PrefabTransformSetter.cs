/*
 * When autoSet is on, Start overwrites the local position, scale and Euler rotation with the
 * inspector values.
 */
using UnityEngine;

public class PrefabTransformSetter : MonoBehaviour
{
    public bool autoSet;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale = Vector3.one;

    public void Start()
    {
        if (autoSet)
        {
            transform.localPosition = position;
            transform.localScale = scale;
            transform.localEulerAngles = rotation;
        }
    }
}
