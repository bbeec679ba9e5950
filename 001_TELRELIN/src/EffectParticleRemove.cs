/*
 * Destroys another effect's particle GameObject, if any, and then itself, all within OnStart.
 */
using UnityEngine;

public class EffectParticleRemove : EffectBase
{
	public EffectBase m_CreateParticle;

	protected override void OnStart()
	{
		if (m_CreateParticle && m_CreateParticle.GetTransform() != null)
		{
			Destroy(m_CreateParticle.GetTransform().gameObject);
		}
		
		Destroy(this);
	}
}
