/*
 * Loops a tutorial demonstration as a state machine run by one coroutine. A finger and a magic
 * circle slide up and to the right, the hero plays "at2", a skill effect spawns at the monster,
 * and the monster plays "dg". A ten-frame win sprite then plays before the scene resets. OnEnable
 * restores every start pose and launches Play, which acts on m_Type once per physics step. Each
 * case sets the next state, so the cycle repeats for as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class ExplanationAnimation0102 : MonoBehaviour
{
	public GameObject m_All;
	public UISprite m_Finger;
	public GameObject m_HeroIconObject;
	public GameObject m_WeaponIconObject;
	public UISprite m_MagicCircle;
	public GameObject m_HeroSD;
	public GameObject m_MonsterSD;
	public UISprite m_WinSprite;

	/// <summary>
	/// The last spawned skill effect. OnEnable removes it if its one-second timed Destroy has not
	/// yet happened.
	/// </summary>
	GameObject m_EffectObject;

	public enum Type : byte
	{
		None,
		FingerDrag,
		HeroCastSkill,
		MonsterHurt,
		ShowWin,
	}
	/// <summary>
	/// Play reads this on every pass, and each case hands over by setting the next value.
	/// </summary>
	Type m_Type;

	void OnEnable()
	{
		m_All.SetActive (true);
		m_WinSprite.gameObject.SetActive (false);
		m_Finger.transform.localPosition = new Vector3 (50, -230, -20);
		m_MagicCircle.transform.localPosition = new Vector3 (50, -230, -15);

		m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
		m_MonsterSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";

		if (m_EffectObject != null)
			DestroyImmediate (m_EffectObject);

		m_Type = Type.FingerDrag;
		StartCoroutine (Play ());
	}

	IEnumerator Play()
	{
		while (true)
		{
			switch (m_Type)
			{
			case Type.None:
				break;
			case Type.FingerDrag:
				if (!m_MagicCircle.isActiveAndEnabled || !m_Finger.isActiveAndEnabled)
				{
					m_MagicCircle.gameObject.SetActive (true);
					m_Finger.gameObject.SetActive (true);
				}
				// The step is 5 units right and up per pass. Starting from x = 50, with no
				// rotation or scale in between, 180 is reached after 26 passes, at about y = -100.
				if (m_Finger.transform.localPosition.x < 180)
				{
					m_Finger.transform.Translate (new Vector3 (5, 5, 0));
					m_MagicCircle.transform.Translate (new Vector3 (5, 5, 0));
				}
				else if (m_Finger.transform.localPosition.x >= 180)
				{
					// Both are reset to the OnEnable start points so the next drag repeats
					// exactly. Hiding them makes the visibility check above turn them back on in
					// the next FingerDrag pass.
					m_Finger.gameObject.SetActive (false);
					m_MagicCircle.gameObject.SetActive (false);
					m_Finger.transform.localPosition = new Vector3 (50, -230, -20);
					m_MagicCircle.transform.localPosition = new Vector3 (50, -230, -15);
					m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "at2";
					yield return new WaitForSeconds (0.8f);
					m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
					m_Type = Type.HeroCastSkill;
				}
				break;
			case Type.HeroCastSkill:
				m_EffectObject = GameObject.Instantiate (GData.dataLoadManager.LoadObject ("Data/par/Skill/100241/100241hit")) as GameObject;
				GameMainObject.InitTransform (m_MonsterSD.transform, m_EffectObject.transform, new Vector3 (0, 64, -300));
				NGUITools.SetLayer (m_EffectObject, LayerMask.NameToLayer ("Main"));
				RenderQueueController.AddRenderQueueController (m_EffectObject);
				yield return new WaitForSeconds (0.1f);
				// The destroy timer starts here, after the 0.1 s wait, so the effect stays about
				// 1.1 s.
				GameObject.Destroy(m_EffectObject, 1);
				m_Type = Type.MonsterHurt;
				break;
			case Type.MonsterHurt:
				m_MonsterSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "dg";
				yield return new WaitForSeconds (1);
				m_Type = Type.ShowWin;
				break;
			case Type.ShowWin:
				// Ten frames are shown at 0.1 s each, with the last held 0.5 s, so m_All stays
				// hidden about 1.4 s before everything returns to its start state.
				m_All.SetActive (false);
				m_WinSprite.gameObject.SetActive (true);
				m_WinSprite.spriteName = "win_01";
				yield return new WaitForSeconds (0.1f);
				m_WinSprite.spriteName = "win_02";
				yield return new WaitForSeconds (0.1f);
				m_WinSprite.spriteName = "win_03";
				yield return new WaitForSeconds (0.1f);
				m_WinSprite.spriteName = "win_04";
				yield return new WaitForSeconds (0.1f);
				m_WinSprite.spriteName = "win_05";
				yield return new WaitForSeconds (0.1f);
				m_WinSprite.spriteName = "win_06";
				yield return new WaitForSeconds (0.1f);
				m_WinSprite.spriteName = "win_07";
				yield return new WaitForSeconds (0.1f);
				m_WinSprite.spriteName = "win_08";
				yield return new WaitForSeconds (0.1f);
				m_WinSprite.spriteName = "win_09";
				yield return new WaitForSeconds (0.1f);
				m_WinSprite.spriteName = "win_10";
				yield return new WaitForSeconds (0.5f);
				m_All.SetActive (true);
				m_WinSprite.gameObject.SetActive (false);
				m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
				m_MonsterSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
				m_Type = Type.FingerDrag;
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
	}
}
