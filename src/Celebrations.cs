/*
 * While this object's renderer is enabled, it requests fireworks and confetti every frame, from
 * ParticleManager when one exists, otherwise from a CutSceneParticles found at Awake.
 */
using UnityEngine;

public class Celebrations : MonoBehaviour
{
	public bool doFireworks = true;
	public bool doConfetti = true;
	private CutSceneParticles cutSceneParticles;
	
	private Renderer myRenderer;
	
	void Awake()
	{
		myRenderer = renderer;
		cutSceneParticles = FindObjectOfType(typeof(CutSceneParticles)) as CutSceneParticles;
	}
	
	void OnDestroy()
	{
		cutSceneParticles = null;
	}
	
	void Update()
	{
		if (myRenderer.enabled)
		{
			if (doFireworks)
			{
				if (ParticleManager.Exists())
				{
					ParticleManager.instance.FireworksFX();
				}
				else
				{
					// If neither source exists, the effect is skipped for that frame.
					if (cutSceneParticles != null)
					{
						cutSceneParticles.FireworksFX();
					}
				}
			}
			if (doConfetti)
			{
				if (ParticleManager.Exists())
				{
					ParticleManager.instance.ConfettiFX();
				}
				else
				{
					if (cutSceneParticles != null)
					{
						cutSceneParticles.ConfettiFX();
					}
				}
			}
		}
	}
}
