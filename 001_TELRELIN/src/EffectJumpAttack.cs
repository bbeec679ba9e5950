/*
 * Moves the acting hero along a jump arc to a landing point near the target, then returns the hero
 * to its slot. OnStart fixes the landing point, hides the shadow and records the start position.
 * OnUpdate receives elapsed seconds. For the first nParam[2] milliseconds it interpolates x and y
 * from start to target and adds a sine hump of height nParam[3]. It then leaves the hero in place
 * until nParam[0] more milliseconds pass, restores the hero's local position and shadow, and
 * destroys this component.
 */
using UnityEngine;

public class EffectJumpAttack : EffectBase
{
	float m_attackTime;
	Vector3 m_Target = Vector3.zero;
	Vector3 m_Pos = Vector3.zero;
	Vector3 m_Sourse = Vector3.zero;
	Vector2 m_Dif = Vector2.zero;

    protected override void OnStart()
    {
		// The target hero must be nonzero and still present in the battle window; otherwise only
		// m_vTarPos plus the offset is used.
		if (m_Adventure.m_TarHeroID != 0 && m_BattleWnd.m_HeroObjs.ContainsKey(m_Adventure.m_TarHeroID))
		{
			// When m_vTarPos is exactly (-560, -220, -150), the target hero's live world position
			// replaces the stored target position.
			if (m_Adventure.m_vTarPos == new Vector3 (-560, -220, -150))
			{
				// The x offset nParam[4] is signed by Mathf.Sign(attacker x minus target x), which
				// is +1 when the attacker is to the right and also when the difference is zero, so
				// the landing point sits on the attacker's side of the target.
				m_Target = new Vector3(m_BattleWnd.m_HeroObjs[m_Adventure.m_TarHeroID].m_HeroObj.transform.position.x, 
					                   m_BattleWnd.m_HeroObjs[m_Adventure.m_TarHeroID].m_HeroObj.transform.position.y, 
					                   m_BattleWnd.m_HeroObjs[m_Adventure.m_TarHeroID].m_HeroObj.transform.position.z) 
								     + new Vector3(Mathf.Sign(m_Adventure.m_HeroObj.transform.position.x - m_BattleWnd.m_HeroObjs[m_Adventure.m_TarHeroID].m_HeroObj.transform.position.x) * m_EffectData.nParam[4], m_EffectData.nParam[5], m_EffectData.nParam[6]);
			}
			else
			{
			// Here x and z come from m_vTarPos, while y is the target hero's stored m_HeroObjPos.y
			// plus m_vTarPos.y.
			m_Target = new Vector3(m_Adventure.m_vTarPos.x, 
			                       m_BattleWnd.m_HeroObjs[m_Adventure.m_TarHeroID].m_HeroObjPos.y + m_Adventure.m_vTarPos.y, 
			                       m_Adventure.m_vTarPos.z) 
							     + new Vector3(Mathf.Sign(m_Adventure.m_HeroObj.transform.position.x - m_Adventure.m_vTarPos.x) * m_EffectData.nParam[4], m_EffectData.nParam[5], m_EffectData.nParam[6]);
			}
		}
		else
		{
			m_Target = m_Adventure.m_vTarPos + new Vector3(Mathf.Sign(m_Adventure.m_HeroObj.transform.position.x - m_Adventure.m_vTarPos.x) * m_EffectData.nParam[4], m_EffectData.nParam[5], m_EffectData.nParam[6]);
		}
		m_Pos = m_Adventure.m_HeroObj.transform.position;
		m_Adventure.m_ShadowPicObj.SetActive(false);
		// nParam[0] is in milliseconds and counts from the end of the nParam[2] jump phase, not
		// from the start.
		m_attackTime = m_EffectData.nParam[ 0 ] / 1000f;
		m_Sourse = m_Adventure.m_HeroObj.transform.position;
		// Only the x and y deltas are kept, so z stays at the start value throughout the jump.
		m_Dif = new Vector2 (m_Target.x - m_Pos.x, m_Target.y - m_Pos.y);
    }

	protected override void OnUpdate(float time)
	{
		// A zero landing point ends the effect at once, with the same restore steps as the normal
		// ending.
		if (m_Target == Vector3.zero)
		{
			m_Adventure.m_HeroObj.transform.localPosition = m_Adventure.m_HeroObjPos;
			m_Adventure.m_ShadowPicObj.SetActive(true);
			Destroy(this);
			return;
		}

		if (time < m_EffectData.nParam[2] / 1000f)
		{
			float attackXTime =  time * 1000 / m_EffectData.nParam[2];
			// The sine of progress times pi is 0 at both ends and 1 at the midpoint. For example,
			// with nParam[2]=400 and time=0.2, progress is 0.5 and the hero is lifted by the full
			// nParam[3].
			float time2 = Mathf.Sin(time * 1000 / m_EffectData.nParam[2] * Mathf.PI) * m_EffectData.nParam[3];
				m_Adventure.m_HeroObj.transform.position = new Vector3(m_Sourse.x + attackXTime * m_Dif.x, m_Sourse.y + time2 + attackXTime* m_Dif.y, m_Sourse.z);
		}
		else if (time >= m_EffectData.nParam[2] / 1000f + m_attackTime)
		{
			// Restores localPosition from m_HeroObjPos rather than a world position, so the hero
			// returns to its stored slot wherever the jump ended.
			m_Adventure.m_HeroObj.transform.localPosition = m_Adventure.m_HeroObjPos;
			m_Adventure.m_ShadowPicObj.SetActive(true);
			Destroy(this);
		}
	}
}
