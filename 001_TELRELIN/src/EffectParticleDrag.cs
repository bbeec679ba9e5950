/*
 * Pulls another effect's particle object from where it was at start toward a point offset from the
 * adventure object. The offset is nParam[2..4] scaled by ScaleBase, and the pull lasts nParam[0]
 * milliseconds. After that the object stays pinned to that point for nParam[1] more milliseconds,
 * and then this component destroys itself.
 */
using UnityEngine;

public class EffectParticleDrag : EffectBase
{
	public EffectBase m_CreateParticle;
	Vector3 m_Pos = Vector3.zero;
	Vector3 m_LocalPos = Vector3.zero;

    protected override void OnStart()
    {
		if (m_CreateParticle.GetTransform() != null)
		{
			m_Pos = m_CreateParticle.GetTransform().position;
		}
		m_LocalPos = Vector3.Scale(m_Adventure.ScaleBase, new Vector3(m_EffectData.nParam[2], m_EffectData.nParam[3], m_EffectData.nParam[4]));
    }

	protected override void OnUpdate(float time)
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			if ((time * 1000) < m_EffectData.nParam[0])
			{	
				// The end point is recomputed every frame from the adventure object's current
				// position, so the pull chases a moving owner.
				m_CreateParticle.GetTransform().position = Vector3.Lerp(m_Pos, m_Adventure.transform.position + m_LocalPos, time * 1000 / m_EffectData.nParam[0]);
			}
			else
			{
				m_CreateParticle.GetTransform().position = m_Adventure.transform.position + m_LocalPos;
			}
		}
		
		if ((time * 1000) >= m_EffectData.nParam[0] + m_EffectData.nParam[1])
		{
			Destroy(this);
		}
	}
}
