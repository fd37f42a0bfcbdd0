/*
 * Leaves the object active at Start only if the MVP stack depth is at least 2; this is checked
 * once.
 */
using BridaFen.MVP;
using UnityEngine;

public class StackDepthEnabler : MonoBehaviour 
{
    const int enableDepth = 2;

    private void Start()
    {
        gameObject.SetActive(Singleton<MVPStack>.Instance.Depth >= enableDepth);
    }
}
