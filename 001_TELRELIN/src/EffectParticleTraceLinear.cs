/*
 * Flies another effect's particle object in a straight line from its start position to a target
 * hero over nParam[0] milliseconds. The destination is the hero plus offset nParam[1..3] scaled by
 * ScaleBase, with easing exponent nParam[4]/100. The target is re-read from the live hero every
 * frame. Unless nParam[5] is nonzero, the particle's z rotation is turned to face from the start
 * point to the target. After arriving it stops updating but stays alive. SetTarget re-aims it,
 * interrupts the particle, or falls back to m_TarPos.
 */
using UnityEngine;

public class EffectParticleTraceLinear : EffectBase
{
	public EffectBase m_CreateParticle;
	public int m_Index;
	/// <summary>
	/// In SetTarget, when the target hero is gone, this flag chooses between interrupting the
	/// particle (false) and aiming at m_TarPos (true).
	/// </summary>
	public bool m_isSet = false;
	/// <summary>
	/// Set once the travel time has elapsed; later updates return at once, leaving the object on
	/// the last target.
	/// </summary>
	bool m_MoveEnd = false;
	Vector3 m_Pos = Vector3.zero;
	Vector3 m_Target = Vector3.zero;

	protected override void OnStart()
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			m_Pos = m_CreateParticle.GetTransform().position;
		}
		
		if (m_TarHeroID != 0)
		{
			HeroObj heroObj;
			if (m_BattleWnd.m_HeroObjs.TryGetValue(m_TarHeroID, out heroObj))
			{
				m_Target = heroObj.transform.position + Vector3.Scale(m_Adventure.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
				if (m_EffectData.nParam[5] == 0 && m_CreateParticle.GetTransform() != null)
				{
					Vector3 eulerAngles = m_CreateParticle.GetTransform().localEulerAngles;
					// Only z changes; the existing x and y of the local rotation are kept.
					m_CreateParticle.GetTransform().localRotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, GetWRotation(m_Pos, m_Target));
				}
			}
		}
	}

	protected override void OnUpdate(float time)
	{
		if (m_MoveEnd)
		{
			return;
		}
		
		if (m_TarHeroID != 0)
		{
			HeroObj heroObj;
			if (m_BattleWnd.m_HeroObjs.TryGetValue(m_TarHeroID, out heroObj))
			{
				m_Target = heroObj.transform.position + Vector3.Scale(m_Adventure.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
				if (m_EffectData.nParam[5] == 0 && m_CreateParticle.GetTransform() != null)
				{
					Vector3 eulerAngles = m_CreateParticle.GetTransform().localEulerAngles;
					m_CreateParticle.GetTransform().localRotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, GetWRotation(m_Pos, m_Target));
				}
			}
		}
		
		float p = m_EffectData.nParam[4] / 100f;
		p = p <= 0 ? 1f : p;
		if (m_CreateParticle.GetTransform() != null)
		{
			if ((time * 1000) < m_EffectData.nParam[0])
			{	
				// The lerp always starts from m_Pos, so when the target moves, the whole path
				// shifts rather than only the remaining part.
				m_CreateParticle.GetTransform().position = Vector3.Lerp(m_Pos, m_Target, Mathf.Pow(time * 1000 / m_EffectData.nParam[0], p));
			}
			else
			{
				m_CreateParticle.GetTransform().position = m_Target;
			}
		}
		
		if ((time * 1000) >= m_EffectData.nParam[0])
		{
			m_MoveEnd = true;
		}
    }

	protected override void SetTarget()
	{
		HeroObj heroObj;
		if (m_BattleWnd.m_HeroObjs.TryGetValue(m_TarHeroID, out heroObj))
		{
			m_Target = heroObj.transform.position + Vector3.Scale(m_Adventure.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
			if (m_EffectData.nParam[5] == 0 && m_CreateParticle.GetTransform() != null)
			{
				Vector3 eulerAngles = m_CreateParticle.GetTransform().localEulerAngles;
				m_CreateParticle.GetTransform().localRotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, GetWRotation(m_Pos, m_Target));
			}
		}
		else if (!m_isSet)
		{
			// With no live hero and no fallback position set, the particle effect is interrupted.
			m_CreateParticle.Interrupt();
		}
		else
		{
			// The fallback adds the raw nParam offsets to m_TarPos without ScaleBase, unlike the
			// hero case.
			m_Target = new Vector3(m_TarPos.x + m_EffectData.nParam[1], m_TarPos.y + m_EffectData.nParam[2], m_TarPos.z + m_EffectData.nParam[3]);
		}
	}

	/// <summary>
	/// Returns the angle in degrees from myPlace to target in the x-y plane, counterclockwise from
	/// +x. For example, a target straight above gives 90 and one straight left gives 180.
	/// </summary>
	float GetWRotation(Vector3 myPlace, Vector3 target)
	{
		float dx = target.x - myPlace.x; 
		float dy = target.y - myPlace.y;    
		
		double Radian = System.Math.Atan2(dy, dx);      
		return (float)(Radian / System.Math.PI * 180);
	}
}
