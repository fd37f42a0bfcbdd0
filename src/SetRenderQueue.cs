/*
 * On Awake, gives each of the renderer's materials the render queue at the same index in m_queues,
 * stopping at the end of the shorter array.
 */
using UnityEngine;


[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[]{3000};

    protected void Awake()
    {
        Material[] materials = this.renderer.materials;
        for( int i=0,imax=materials.Length; i<imax && i<m_queues.Length; ++i )
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
