/*
 * Scales a particle effect and all its child systems by ScaleSize. Awake records the sizes
 * authored in the editor, and Start multiplies them, so repeated scaling never compounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScaleParticles : MonoBehaviour 
{
	public float ScaleSize = 1f;
	/// <summary>
	/// A flat list holding, for each system, its startSize, followed by lengthScale and
	/// velocityScale when a renderer exists. Start reads the list in the same order, so the
	/// children must not change between Awake and Start.
	/// </summary>
	private List<float> initialSizes = new List<float>();
	
	void Awake ()
	{
		var systems = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (var system in systems)
		{
			initialSizes.Add(system.startSize);
			var renderer = system.GetComponent<ParticleSystemRenderer>();
			if (renderer)
			{
				initialSizes.Add(renderer.lengthScale);
				initialSizes.Add(renderer.velocityScale);
			}
		}	
	}
	
	void Start () 
	{
		gameObject.transform.localScale = new Vector3(ScaleSize, ScaleSize, ScaleSize);
		var i = 0;
		var systems = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (var system in systems)
		{
			// Scales by ScaleSize, so a ScaleSize of 1 leaves the authored sizes unchanged.
			system.startSize = initialSizes[i++]*ScaleSize;
			var renderer = system.GetComponent<ParticleSystemRenderer>();
			if (renderer)
			{
				renderer.lengthScale = initialSizes[i++]*ScaleSize;
				renderer.velocityScale = initialSizes[i++]*ScaleSize;
			}
		}		
	}
}
