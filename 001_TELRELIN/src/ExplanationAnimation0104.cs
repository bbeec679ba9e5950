/*
 * Plays a looping tutorial in which one drag of the finger and magic circle makes the hero play
 * "at2". A single skill effect then spawns and two monsters go into "dg" together, followed by a
 * ten-frame win sprite and a full reset. OnEnable sets every start pose, including both monsters,
 * and starts Play. Play acts on m_Type once per physics step, and each case names the next state,
 * so the cycle repeats while the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class ExplanationAnimation0104 : MonoBehaviour
{
	public GameObject m_All;
	public UISprite m_Finger;
	public GameObject m_HeroIconObject;
	public GameObject m_WeaponIconObject;
	public UISprite m_MagicCircle;
	public GameObject m_HeroSD;
	/// <summary>
	/// Both monsters are driven in lockstep and change animation on the same pass every time.
	/// </summary>
	public GameObject m_MonsterSD1;
	public GameObject m_MonsterSD2;
	public UISprite m_WinSprite;

	GameObject m_EffectObject;

	public enum Type : byte
	{
		None,
		FingerDrag,
		HeroCastSkill,
		MonsterHurt,
		ShowWin,
	}
	Type m_Type;

	void OnEnable()
	{
		m_All.SetActive (true);
		m_WinSprite.gameObject.SetActive (false);
		m_Finger.transform.localPosition = new Vector3 (50, -230, -20);
		m_MagicCircle.transform.localPosition = new Vector3 (50, -230, -15);

		m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
		m_MonsterSD1.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
		m_MonsterSD2.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";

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
				// Moving 5 units right and up per pass from (50, -230), the finger reaches x = 180
				// on the 26th pass, provided nothing rotates or scales it. The else branch then
				// runs once.
				if (m_Finger.transform.localPosition.x < 180)
				{
					m_Finger.transform.Translate (new Vector3 (5, 5, 0));
					m_MagicCircle.transform.Translate (new Vector3 (5, 5, 0));
				}
				else if (m_Finger.transform.localPosition.x >= 180)
				{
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
				// The effect is positioned from this object's transform with the offset (140, -90,
				// -300), whatever the monsters' positions.
				GameMainObject.InitTransform (transform, m_EffectObject.transform, new Vector3 (140, -90, -300));
				NGUITools.SetLayer (m_EffectObject, LayerMask.NameToLayer ("Main"));
				RenderQueueController.AddRenderQueueController (m_EffectObject);
				// The timer starts before the 0.1 s wait, so the effect lasts 1 s from spawn.
				GameObject.Destroy (m_EffectObject, 1);
				yield return new WaitForSeconds (0.1f);
				m_Type = Type.MonsterHurt;
				break;
			case Type.MonsterHurt:
				m_MonsterSD1.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "dg";
				m_MonsterSD2.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "dg";
				yield return new WaitForSeconds (1);
				m_Type = Type.ShowWin;
				break;
			// m_All stays hidden for the whole win sequence, about 1.4 s: nine frames at 0.1 s
			// plus 0.5 s on the tenth.
			case Type.ShowWin:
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
				// This brings back the OnEnable state. The finger and circle positions need no
				// reset here because the end of the drag already restored them.
				m_All.SetActive (true);
				m_WinSprite.gameObject.SetActive (false);
				m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
				m_MonsterSD1.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
				m_MonsterSD2.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
				m_Type = Type.FingerDrag;
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
	}
}
