/*
 * Rotates another effect's particle object from its rotation at start to Euler angles nParam[1..3]
 * over nParam[0] milliseconds. It uses Slerp eased by exponent nParam[4]/100, then sets the final
 * rotation and destroys itself.
 */
using UnityEngine;

public class EffectParticleRotate : EffectBase
{
	public EffectBase m_CreateParticle;
	Quaternion m_From = Quaternion.identity;
	Quaternion m_To = Quaternion.identity;

	protected override void OnStart()
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			m_From = m_CreateParticle.GetTransform().rotation;
		}
		// The end rotation is an absolute world rotation, not an offset from m_From.
		m_To = Quaternion.Euler(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]);
	}

	protected override void OnUpdate(float time)
	{
		float p = m_EffectData.nParam[4] / 100f;
		p = p <= 0 ? 1f : p;
		if (m_CreateParticle.GetTransform() != null)
		{
			if ((time * 1000) < m_EffectData.nParam[0])
			{
				m_CreateParticle.GetTransform().rotation = Quaternion.Slerp(m_From, m_To, Mathf.Pow(time * 1000 / m_EffectData.nParam[0], p));
			}
			else
			{
				m_CreateParticle.GetTransform().rotation = m_To;
			}
		}
		
		if ((time * 1000) >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
