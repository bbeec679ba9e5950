/*
 * Stops new emission on every particle system and emitter of another effect, leaving live
 * particles to finish, and removes itself at once.
 */
using UnityEngine;

public class EffectParticlePause : EffectBase
{
	public EffectBase m_CreateParticle;

	protected override void OnStart()
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			foreach (ParticleSystem particleSystem in m_CreateParticle.GetParticleSystems())
			{
				if (particleSystem != null)
				{
					particleSystem.enableEmission = false;
				}
			}
			
			foreach (ParticleEmitter particleEmitter in m_CreateParticle.GetParticleEmitters())
			{
				if (particleEmitter != null)
				{
					particleEmitter.emit = false;
				}
			}
		}
		
		// This runs only once: the component destroys itself in OnStart whether or not the object
		// existed.
		Destroy(this);
	}
}
