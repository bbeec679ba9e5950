/*
 * Shows the aiming marker for a battle skill. CreateMagicObj loads the prefab and stores the
 * source hero, target hero, target point and skill. SetData then picks one visual by the skill's
 * effect range and by the side given by m_bLeft, and sets the parent. Line and arrow visuals run
 * coroutines that re-aim at m_TargetPos every frame. SetDestory schedules removal only once, and
 * OnDestroy removes m_Key from BattleWnd.g_Instance.m_MagicObjs.
 */
using TELRELIN.Battle;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicObj : MonoBehaviour
{
	public GameObject m_RedMagic;

	public GameObject m_PurpleMagic;

	public GameObject m_LineSkillOur;

	public UISprite m_LineSkillOurPic;

	public GameObject m_LineSkillEnemy;

	public UISprite m_LineSkillEnemyPic;

	public GameObject m_ArrowSkillOur;

	public UISprite m_ArrowSkillOurPic;

	public GameObject m_ArrowSkillEnemy;

	public UISprite m_ArrowSkillEnemyPic;

	public GameObject m_LockOurSkill;

	public GameObject m_LockEnemySkill;

	/// <summary>
	/// This is the key under which OnDestroy removes this object from the battle window's
	/// m_MagicObjs.
	/// </summary>
	private long m_Key;

	private HeroObj m_SourceHero;

	private HeroObj m_TargetHero;

	private Vector3 m_TargetPos;

	private BattleSkill m_BattleSkill;

	/// <summary>
	/// Only the first SetDestory call acts, because this flag turns the later calls into no-ops.
	/// </summary>
	private bool m_IsSetDestory;

	public static MagicObj CreateMagicObj(long magicObjKey, HeroObj sourceHero, HeroObj targetHero, Vector3 targetPos, BattleSkill battleSkill)
	{
		// Returns null without loading anything when no battle window exists or when the skill is
		// null.
		if (BattleWnd.g_Instance == null || battleSkill == null)
		{
			return null;
		}
		MagicObj magicObj = GData.dataLoadManager.LoadUI<MagicObj>("THSGUIEx/BattleWnd/MagicObj", true);
		magicObj.m_Key = magicObjKey;
		magicObj.m_SourceHero = sourceHero;
		magicObj.m_TargetHero = targetHero;
		magicObj.m_TargetPos = targetPos;
		magicObj.m_BattleSkill = battleSkill;
		magicObj.SetData();
		return magicObj;
	}

	private void SetData()
	{
		switch (m_BattleSkill.eTarget)
		{
		case TELRELIN.GameData._SKILLDATA_.EffectRange.ER_NONE:
		case TELRELIN.GameData._SKILLDATA_.EffectRange.ER_SINGLE:
			// Single or no-range skills only show a lock marker on the target hero, 200 units
			// toward the viewer in z. Without a target hero, no parent is set here.
			if (m_TargetHero != null)
			{
				if (m_TargetHero.m_bLeft)
				{
					m_LockOurSkill.SetActive(true);
				}
				else
				{
					m_LockEnemySkill.SetActive(true);
				}
				base.transform.parent = m_TargetHero.transform;
				base.transform.localPosition = new Vector3(0f, 0f, -200f);
			}
			break;
		case TELRELIN.GameData._SKILLDATA_.EffectRange.ER_RECT:
			base.transform.parent = BattleWnd.g_Instance.transform;
			// The area marker scale is range × 2 / 500. For example, range 250 gives scale 1 and
			// range 500 gives scale 2.
			float num = (float)m_BattleSkill.iAttackRange * 2f / 500f;
			if (m_SourceHero.m_bLeft)
			{
				m_RedMagic.SetActive(true);
				m_RedMagic.transform.localScale = new Vector3(num, num, 1f);
				m_RedMagic.transform.localPosition = m_TargetPos;
			}
			else
			{
				m_PurpleMagic.SetActive(true);
				m_PurpleMagic.transform.localScale = new Vector3(num, num, 1f);
				m_PurpleMagic.transform.localPosition = m_TargetPos;
			}
			break;
		case TELRELIN.GameData._SKILLDATA_.EffectRange.ER_LINE:
			// Line and arrow markers hang on the source hero at z -30, and their picture height is
			// twice the range, so range 100 gives a height of 200.
			if (m_SourceHero.m_bLeft)
			{
				m_LineSkillOur.SetActive(true);
				base.transform.parent = m_SourceHero.transform;
				base.transform.localPosition = new Vector3(0f, 0f, -30f);
				m_LineSkillOurPic.height = m_BattleSkill.iAttackRange * 2;
			}
			else
			{
				m_LineSkillEnemy.SetActive(true);
				base.transform.parent = m_SourceHero.transform;
				base.transform.localPosition = new Vector3(0f, 0f, -30f);
				m_LineSkillEnemyPic.height = m_BattleSkill.iAttackRange * 2;
			}
			base.StartCoroutine(SetLineSkillCo());
			break;
		case TELRELIN.GameData._SKILLDATA_.EffectRange.ER_ARROW:
			if (m_SourceHero.m_bLeft)
			{
				m_ArrowSkillOur.SetActive(true);
				base.transform.parent = m_SourceHero.transform;
				base.transform.localPosition = new Vector3(0f, 0f, -30f);
				m_ArrowSkillOurPic.height = m_BattleSkill.iAttackRange * 2;
			}
			else
			{
				m_ArrowSkillEnemy.SetActive(true);
				base.transform.parent = m_SourceHero.transform;
				base.transform.localPosition = new Vector3(0f, 0f, -30f);
				m_ArrowSkillEnemyPic.height = m_BattleSkill.iAttackRange * 2;
			}
			base.StartCoroutine(SetArrowSkillCo());
			break;
		}
		// An object that still has no parent after the switch is destroyed. This can happen with a
		// single-target skill that has no target hero.
		if (base.transform.parent == null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private IEnumerator SetLineSkillCo()
	{
		// This uses whichever side's variant SetData activated.
		GameObject m_LineSkill = (!m_LineSkillOur.activeSelf) ? m_LineSkillEnemy : m_LineSkillOur;
		UISprite m_LineSkillPic = (!m_LineSkillOur.activeSelf) ? m_LineSkillEnemyPic : m_LineSkillOurPic;
		while (true)
		{
			// Each frame the line flips its x scale to face the target side, and its width reaches
			// world x = ±640. At x = 100 the width is 740 facing left and 540 facing right.
			if (base.transform.position.x > m_TargetPos.x)
			{
				m_LineSkill.transform.localScale = new Vector3(-1f, 1f, 1f);
				m_LineSkillPic.width = (int)base.gameObject.transform.position.x + 640;
			}
			else
			{
				m_LineSkill.transform.localScale = new Vector3(1f, 1f, 1f);
				m_LineSkillPic.width = 640 - (int)base.gameObject.transform.position.x;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator SetArrowSkillCo()
	{
		GameObject m_ArrowSkill = (!m_ArrowSkillOur.activeSelf) ? m_ArrowSkillEnemy : m_ArrowSkillOur;
		UISprite m_ArrowSkillPic = (!m_ArrowSkillOur.activeSelf) ? m_ArrowSkillEnemyPic : m_ArrowSkillOurPic;
		while (true)
		{
			// The arrow length is the distance to the target, with a floor of 180. A target 100
			// right and 100 up gives length 141 at 45°.
			double num = Math.Sqrt(Math.Pow(m_TargetPos.x - base.gameObject.transform.position.x, 2.0) + Math.Pow(m_TargetPos.y - base.gameObject.transform.position.y, 2.0));
			if (num < 180.0)
			{
				num = 180.0;
			}
			m_ArrowSkillPic.width = (int)num;
			float num2 = m_TargetPos.x - base.gameObject.transform.position.x;
			float num3 = m_TargetPos.y - base.gameObject.transform.position.y;
			double num4 = Math.Atan2(num3, num2);
			double num5 = num4 / 3.1415926535897931 * 180.0;
			m_ArrowSkill.transform.localEulerAngles = new Vector3(0f, 0f, (float)num5);
			yield return new WaitForEndOfFrame();
		}
	}

	private void OnDestroy()
	{
		// This runs on every destroy path, including the immediate destroy in SetData and
		// SetDestory.
		BattleWnd.g_Instance.m_MagicObjs.Remove(m_Key);
	}

	public void SetDestory(float desTime)
	{
		if (m_IsSetDestory)
		{
			return;
		}
		m_IsSetDestory = true;
		// A coroutine can't start on an inactive object, so an inactive one is destroyed at once
		// and desTime is ignored.
		if (base.gameObject.activeSelf)
		{
			base.StartCoroutine(SetDestoryThis(desTime));
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public IEnumerator SetDestoryThis(float desTime)
	{
		yield return new WaitForSeconds(desTime);
		if (m_BattleSkill.eTarget == TELRELIN.GameData._SKILLDATA_.EffectRange.ER_LINE)
		{
			StopCoroutine(SetLineSkillCo());
		}
		if (m_BattleSkill.eTarget == TELRELIN.GameData._SKILLDATA_.EffectRange.ER_ARROW)
		{
			StopCoroutine(SetArrowSkillCo());
		}
		// Hidden first and destroyed at the end of the frame.
		base.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(base.gameObject);
		yield return new WaitForEndOfFrame();
	}
}
