/*
 * Loops a demo of breaking down equipment: a button is pressed, a three-way arrow runs through its
 * frames, and three equipment slots each show an item, a label and a brief particle effect before
 * returning to empty. OnEnable puts every sprite back, removes leftover effects and starts Play.
 * Play runs ClickBreakButton, ThreeArrowRun and ShowEquips in that order and then starts over.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 설명106.
/// </summary>
public class ExplanationAnimation0706 : MonoBehaviour
{
	#region Variable
	/// <summary>
	/// 타입.
	/// </summary>
	public enum Type : byte
	{
		None,
		ClickBreakButton,
		ThreeArrowRun,
		ShowEquips,
	}

	/// <summary>
	/// 분해버튼.
	/// </summary>
	public UISprite m_BreakButton;

	/// <summary>
	/// 삼방향화살표.
	/// </summary>
	public UISprite m_ThreeArrow;

	/// <summary>
	/// 장비1.
	/// </summary>
	public UISprite m_Equip01;

	/// <summary>
	/// 장비1 레이블.
	/// </summary>
	public UILabel m_Equip01Text;

	/// <summary>
	/// 장비2.
	/// </summary>
	public UISprite m_Equip02;

	/// <summary>
	/// 장비2 레이블.
	/// </summary>
	public UILabel m_Equip02Text;

	/// <summary>
	/// 장비3.
	/// </summary>
	public UISprite m_Equip03;

	/// <summary>
	/// 장비3 레이블.
	/// </summary>
	public UILabel m_Equip03Text;

	/// <summary>
	/// 이펙트 오브젝트1.
	/// </summary>
	GameObject m_EffectObject01;

	/// <summary>
	/// 이펙트 오브젝트2.
	/// </summary>
	GameObject m_EffectObject02;

	/// <summary>
	/// 이펙트 오브젝트3.
	/// </summary>
	GameObject m_EffectObject03;

	/// <summary>
	/// 타입.
	/// </summary>
	Type m_Type;
	#endregion

	#region Unity Function
	/// <summary>
	/// 시작시.
	/// </summary>
	void OnEnable()
	{
		m_BreakButton.spriteName = "break down button_normal";

		m_Equip01.spriteName = "equip background";
		m_Equip01Text.gameObject.SetActive(false);

		m_Equip02.spriteName = "equip background";
		m_Equip02Text.gameObject.SetActive(false);

		m_Equip03.spriteName = "equip background";
		m_Equip03Text.gameObject.SetActive(false);

		m_ThreeArrow.spriteName = "arrow_three_1";

		// Each effect is destroyed 0.2 seconds after it is spawned. If the object is re-enabled
		// within that time, the live one is removed at once. Unity's null check treats an already
		// destroyed effect as null, so it is skipped.
		if (m_EffectObject01 != null)
			DestroyImmediate(m_EffectObject01);

		if (m_EffectObject02 != null)
			DestroyImmediate(m_EffectObject02);

		if (m_EffectObject03 != null)
			DestroyImmediate(m_EffectObject03);

		m_Type = Type.ClickBreakButton;
		StartCoroutine(Play());
	}
	#endregion

	#region Function
	/// <summary>
	/// 재생.
	/// </summary>
	/// <returns>코루틴.</returns>
	IEnumerator Play()
	{
		while (true)
		{
			switch (m_Type)
			{
				case Type.None:
					break;

				case Type.ClickBreakButton:
					// The press appears after 0.1 seconds and is held for 0.4 seconds, so the
					// button step lasts 0.5 seconds.
					yield return new WaitForSeconds(0.1f);
					m_BreakButton.spriteName = "break down button_press";

					yield return new WaitForSeconds(0.4f);
					m_BreakButton.spriteName = "break down button_normal";

					m_Type = Type.ThreeArrowRun;
					break;

				case Type.ThreeArrowRun:
					// Frames 2 to 6 at 0.2 seconds each take 1 second in all. Frame 1 is set by
					// OnEnable and at the end of ShowEquips, so each run begins on it.
					m_ThreeArrow.spriteName = "arrow_three_2";
					yield return new WaitForSeconds(0.2f);

					m_ThreeArrow.spriteName = "arrow_three_3";
					yield return new WaitForSeconds(0.2f);

					m_ThreeArrow.spriteName = "arrow_three_4";
					yield return new WaitForSeconds(0.2f);

					m_ThreeArrow.spriteName = "arrow_three_5";
					yield return new WaitForSeconds(0.2f);

					m_ThreeArrow.spriteName = "arrow_three_6";
					yield return new WaitForSeconds(0.2f);

					m_Type = Type.ShowEquips;
					break;

				case Type.ShowEquips:
					m_Equip01.spriteName = "item 301";
					m_Equip01Text.gameObject.SetActive(true);

					m_Equip02.spriteName = "item 301";
					m_Equip02Text.gameObject.SetActive(true);

					m_Equip03.spriteName = "item 301";
					m_Equip03Text.gameObject.SetActive(true);

					// The three blocks differ only in slot and field. Each loads the same effect
					// by path and hands it to InitTransform with that slot's transform and a (0,
					// 0, -300) offset. It then moves the effect onto the Main layer, registers it
					// with RenderQueueController and schedules its removal after 0.2 seconds.
					m_EffectObject01 = GameObject.Instantiate(GData.dataLoadManager.LoadObject("Data/par/Skill/100121/100121")) as GameObject;
					GameMainObject.InitTransform(m_Equip01.transform, m_EffectObject01.transform, new Vector3(0, 0, -300));
					NGUITools.SetLayer(m_EffectObject01, LayerMask.NameToLayer("Main"));
					RenderQueueController.AddRenderQueueController(m_EffectObject01);
					Destroy(m_EffectObject01, 0.2f);

					m_EffectObject02 = GameObject.Instantiate(GData.dataLoadManager.LoadObject("Data/par/Skill/100121/100121")) as GameObject;
					GameMainObject.InitTransform(m_Equip02.transform, m_EffectObject02.transform, new Vector3(0, 0, -300));
					NGUITools.SetLayer(m_EffectObject02, LayerMask.NameToLayer("Main"));
					RenderQueueController.AddRenderQueueController(m_EffectObject02);
					Destroy(m_EffectObject02, 0.2f);

					m_EffectObject03 = GameObject.Instantiate(GData.dataLoadManager.LoadObject("Data/par/Skill/100121/100121")) as GameObject;
					GameMainObject.InitTransform(m_Equip03.transform, m_EffectObject03.transform, new Vector3(0, 0, -300));
					NGUITools.SetLayer(m_EffectObject03, LayerMask.NameToLayer("Main"));
					RenderQueueController.AddRenderQueueController(m_EffectObject03);
					Destroy(m_EffectObject03, 0.2f);

					// The items stay for 1 second, well after the 0.2-second effects are gone. The
					// slots, labels and arrow then go back to their OnEnable state.
					yield return new WaitForSeconds(1);
					m_Equip01.spriteName = "equip background";
					m_Equip01Text.gameObject.SetActive(false);

					m_Equip02.spriteName = "equip background";
					m_Equip02Text.gameObject.SetActive(false);

					m_Equip03.spriteName = "equip background";
					m_Equip03Text.gameObject.SetActive(false);

					m_ThreeArrow.spriteName = "arrow_three_1";
					m_Type = Type.ClickBreakButton;
					break;
			}

			// One physics step passes between states. With the waits above, a full cycle lasts
			// about 0.5 + 1 + 1 = 2.5 seconds plus three such steps.
			yield return new WaitForFixedUpdate();
		}
	}
	#endregion
}
