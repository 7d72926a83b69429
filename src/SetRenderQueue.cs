/*
 * Sets render queues on this renderer's shared materials at Awake, in edit mode too, so every
 * object sharing those materials sees the change.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
[ExecuteInEditMode]
public class SetRenderQueue : MonoBehaviour
{
	[SerializeField]
	protected int[] m_queues = new int[]{3000};

	protected void Awake()
    {
		Material[] materials = this.GetComponent<Renderer>().sharedMaterials;
		// Stops at the shorter array: with three materials and the default single entry, only the
		// first material gets 3000.
		for(int i = 0; i < materials.Length && i < m_queues.Length; ++i)
        {
			materials[i].renderQueue = m_queues[i];
		}
	}
}
