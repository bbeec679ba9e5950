/*
 * Moves another effect's particle object from its start position along the offset nParam[1..3],
 * scaled by ScaleBase, over nParam[0] milliseconds. It then snaps the object to the end point and
 * destroys itself.
 */
using UnityEngine;

public class EffectParticleMoveDir : EffectBase
{
	public EffectBase m_CreateParticle;
	Vector3 m_Pos;
	Vector3 m_Dir;

	protected override void OnStart()
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			m_Pos = m_CreateParticle.GetTransform().position;
		}
		else
		{
			m_Pos = Vector3.zero;
		}
		m_Dir = Vector3.Scale(m_Adventure.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
	}

	protected override void OnUpdate(float time)
	{
		// nParam[4] is an easing exponent in hundredths, and zero or a negative value falls back
		// to 1 (linear). For example, 200 gives p=2, so at half time the object has covered a
		// quarter of the offset.
		float p = m_EffectData.nParam[4] / 100f;
		p = p <= 0 ? 1f : p;
		if (m_CreateParticle.GetTransform() != null)
		{
			if ((time * 1000) < m_EffectData.nParam[0])
			{
				m_CreateParticle.GetTransform().position = m_Pos + m_Dir * Mathf.Pow(time * 1000 / m_EffectData.nParam[0], p);
			}
			else
			{
				m_CreateParticle.GetTransform().position = m_Pos + m_Dir;
			}
		}

		if ((time * 1000) >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
