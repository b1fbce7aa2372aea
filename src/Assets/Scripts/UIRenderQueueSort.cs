/*
 * Sets one render queue value on every material instance of this object's renderer during Awake.
 */
using UnityEngine;

public class UIRenderQueueSort : MonoBehaviour 
{
	public int renderQueue = 0;

	[System.NonSerialized] 
	private Renderer m_renderer = null;
	
	void Awake() 
	{
		m_renderer = GetComponent<Renderer>();
		
		Material[] _materials = m_renderer.materials;
		foreach (Material material in _materials)
		{
			material.renderQueue = renderQueue;
		}
	}
}
