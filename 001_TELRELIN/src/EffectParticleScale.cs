/*
 * Scales another effect's particle object in x and y from nParam[1..2] percent to nParam[3..4]
 * percent over nParam[0] milliseconds, with z fixed at 1.
 */
using UnityEngine;

public class EffectParticleScale : EffectBase
{
	public EffectBase m_CreateParticle;

	protected override void OnUpdate(float time)
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			if ((time * 1000) < m_EffectData.nParam[0])
			{
				m_CreateParticle.GetTransform().localScale = Vector3.Lerp(new Vector3(m_EffectData.nParam[1] / 100f, m_EffectData.nParam[2] / 100f, 1f), new Vector3(m_EffectData.nParam[3] / 100f, m_EffectData.nParam[4] / 100f, 1f), time * 1000 / m_EffectData.nParam[0]);
			}
			else
			{
				m_CreateParticle.GetTransform().localScale = new Vector3(m_EffectData.nParam[3] / 100f, m_EffectData.nParam[4] / 100f, 1f);
			}

			// For mirrored effects the scale is multiplied by ScaleBase, so a negative ScaleBase.x
			// flips the particle. Because the lerp value is set fresh first, the multiplication
			// does not compound between frames.
			m_CreateParticle.GetTransform().localScale = Vector3.Scale(m_CreateParticle.GetTransform().localScale, m_CreateParticle.IsMirror() ? m_Adventure.ScaleBase : Vector3.one);
		}
		
		if ((time * 1000) >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
