/*
 * Adds a vertical sine arc of height nParam[3] to another effect's particle object over nParam[0]
 * milliseconds. It allows for other effects moving the same object. m_LastPos holds what this
 * component last wrote. If the object has not moved since then, y is set from the start height;
 * otherwise the arc is added on top of the new position.
 */
using UnityEngine;

public class EffectParticleParabola : EffectBase
{
	public EffectBase m_CreateParticle;
	Vector3 m_Pos = Vector3.zero;
	Vector3 m_LastPos = Vector3.zero;

	protected override void OnStart()
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			m_Pos = m_LastPos = m_CreateParticle.GetTransform().position;
		}
	}
	
	protected override void OnUpdate(float time)
	{
		float p = m_EffectData.nParam[4] / 100f;
		// Raising the sine to p sharpens the peak when p is above 1 and flattens it when p is
		// below 1; a non-positive value means 1.
		p = p <= 0 ? 1f : p;
		if (m_CreateParticle.GetTransform() != null)
		{
			// An unchanged position means nothing else moved the object since the last update, so
			// y is rebuilt from m_Pos.y instead of being accumulated.
			if (m_CreateParticle.GetTransform().position == m_LastPos)
			{
				if ((time * 1000) < m_EffectData.nParam[0])
				{
					m_LastPos = new Vector3(m_CreateParticle.GetTransform().position.x, m_Pos.y + Mathf.Pow(Mathf.Sin(time * 1000 / m_EffectData.nParam[0] * Mathf.PI), p) * m_EffectData.nParam[3], m_CreateParticle.GetTransform().position.z);
				}
				else
				{
					m_LastPos = new Vector3(m_CreateParticle.GetTransform().position.x, m_Pos.y, m_CreateParticle.GetTransform().position.z);
				}
				m_CreateParticle.GetTransform().position = m_LastPos;
			}
			else
			{
				if ((time * 1000) < m_EffectData.nParam[0])
				{
					// Something else has set a new position, so the arc height for this frame is
					// added to it, and that result becomes m_LastPos.
					m_CreateParticle.GetTransform().position += new Vector3(0f, Mathf.Pow(Mathf.Sin(time * 1000 / m_EffectData.nParam[0] * Mathf.PI), p) * m_EffectData.nParam[3], 0f);
				}
				
				m_LastPos = m_CreateParticle.GetTransform().position;
			}
		}
		
		if ((time * 1000) >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
