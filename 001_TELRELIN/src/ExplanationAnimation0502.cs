/*
 * Loops a tutorial demo in which a finger sprite slides right to the second weapon and presses it,
 * then slides back left to the first weapon and presses it. OnEnable resets every sprite and
 * starts the Play coroutine. Play reads m_Type on each pass to pick the step, and writes the next
 * state back into it. Each press spawns a short-lived particle effect on the third weapon and
 * swaps that weapon between "7"/"Skill 1" and "weapon"/"Skill 2".
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 설명53.
/// </summary>
public class ExplanationAnimation0502 : MonoBehaviour
{
	#region Variable
	/// <summary>
	/// 타입.
	/// </summary>
	public enum Type : byte
	{
		None,
		Right,
		Left,
		RightClick,
		LeftClick
	}

	/// <summary>
	/// 손가락.
	/// </summary>
	public UISprite m_Finger;

	/// <summary>
	/// 무기1.
	/// </summary>
	public UISprite m_Weapon01;

	/// <summary>
	/// 무기1 하이라이트.
	/// </summary>
	public UISprite m_Weapon01Light;

	/// <summary>
	/// 무기2.
	/// </summary>
	public UISprite m_Weapon02;

	/// <summary>
	/// 무기2 이펙트.
	/// </summary>
	public UISprite m_Weapon02Light;

	/// <summary>
	/// 무기3.
	/// </summary>
	public UISprite m_Weapon03;

	/// <summary>
	/// 무기3 레이블.
	/// </summary>
	public UILabel m_Weapon03Label;

	/// <summary>
	/// 무기3 이펙트 오브젝트.
	/// </summary>
	GameObject m_Weapon03EffectObject;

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
		// The finger starts at the same x (-100) where the Left state stops, so the first slide
		// matches the later ones.
		m_Finger.transform.localPosition = new Vector3(-100, -100, -10);
		m_Weapon01Light.gameObject.SetActive(false);
		m_Weapon02Light.gameObject.SetActive(false);

		m_Weapon03.spriteName = "7";
		m_Weapon03Label.text = "Skill 1";
		// A press leaves an effect that lives for one second. If the object is re-enabled sooner,
		// the live effect is removed here. Unity's null check treats an already destroyed one as
		// null, so it is skipped.
		if (m_Weapon03EffectObject != null)
			DestroyImmediate(m_Weapon03EffectObject);

		m_Type = Type.Right;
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

				case Type.Right:
					// Translate moves along the finger's own axes, while this test reads
					// localPosition. The number of 5-unit steps needed to reach 180 therefore
					// depends on the parent's scale. The highlight turns on once x passes 100,
					// before the click.
					if (m_Finger.transform.localPosition.x < 180)
					{
						m_Finger.transform.Translate(5, 0, 0);
						if (m_Finger.transform.localPosition.x >= 100 && !m_Weapon02Light.isActiveAndEnabled)
							m_Weapon02Light.gameObject.SetActive(true);
					}
					else if (m_Finger.transform.localPosition.x >= 180)
					{
						m_Type = Type.RightClick;
					}
					break;

				case Type.RightClick:
					// The press offset of (+2, -2) on the finger and the weapon and the restore
					// below both happen before the next yield.
					m_Finger.transform.localPosition = new Vector3(m_Finger.transform.localPosition.x + 2, m_Finger.transform.localPosition.y - 2, m_Finger.transform.localPosition.z);
					m_Weapon02.transform.localPosition = new Vector3(m_Weapon02.transform.localPosition.x + 2, m_Weapon02.transform.localPosition.y - 2, m_Weapon02.transform.localPosition.z);
					// The reference is kept so that OnEnable can remove the effect early. Destroy
					// after 1 second lets the effect play out, matching the 1-second wait below.
					m_Weapon03EffectObject = GameObject.Instantiate(GData.dataLoadManager.LoadObject("Data/par/Skill/100061/100061buff")) as GameObject;
					GameMainObject.InitTransform(m_Weapon03.transform, m_Weapon03EffectObject.transform, new Vector3(0, 0, -300));
					NGUITools.SetLayer(m_Weapon03EffectObject, LayerMask.NameToLayer("Main"));
					RenderQueueController.AddRenderQueueController(m_Weapon03EffectObject);
					Destroy(m_Weapon03EffectObject, 1);
					m_Finger.transform.localPosition = new Vector3(m_Finger.transform.localPosition.x - 2, m_Finger.transform.localPosition.y + 2, m_Finger.transform.localPosition.z);
					m_Weapon02.transform.localPosition = new Vector3(m_Weapon02.transform.localPosition.x - 2, m_Weapon02.transform.localPosition.y + 2, m_Weapon02.transform.localPosition.z);
					m_Weapon02Light.gameObject.SetActive(false);

					// Swaps the third weapon to the second skill. LeftClick swaps it back, so the
					// two click states alternate it.
					m_Weapon03.spriteName = "weapon";
					m_Weapon03Label.text = "Skill 2";

					yield return new WaitForSeconds(1);
					m_Type = Type.Left;
					break;

				case Type.Left:
					if (m_Finger.transform.localPosition.x > -100)
					{
						m_Finger.transform.Translate(-5, 0, 0);
						// Mirrors Right: steps -5 until local x is -100 or less, and lights the
						// first weapon once x reaches -55.
						if (m_Finger.transform.localPosition.x <= -55 && !m_Weapon01Light.isActiveAndEnabled)
							m_Weapon01Light.gameObject.SetActive(true);
					}
					else if (m_Finger.transform.localPosition.x <= -100)
					{
						m_Type = Type.LeftClick;
					}
					break;

				case Type.LeftClick:
					m_Finger.transform.localPosition = new Vector3(m_Finger.transform.localPosition.x + 2, m_Finger.transform.localPosition.y - 2, m_Finger.transform.localPosition.z);
					m_Weapon01.transform.localPosition = new Vector3(m_Weapon01.transform.localPosition.x + 2, m_Weapon01.transform.localPosition.y - 2, m_Weapon01.transform.localPosition.z);
					m_Weapon03EffectObject = GameObject.Instantiate(GData.dataLoadManager.LoadObject("Data/par/Skill/100061/100061buff")) as GameObject;
					GameMainObject.InitTransform(m_Weapon03.transform, m_Weapon03EffectObject.transform, new Vector3(0, 0, -300));
					NGUITools.SetLayer(m_Weapon03EffectObject, LayerMask.NameToLayer("Main"));
					RenderQueueController.AddRenderQueueController(m_Weapon03EffectObject);
					Destroy(m_Weapon03EffectObject, 1);
					m_Finger.transform.localPosition = new Vector3(m_Finger.transform.localPosition.x - 2, m_Finger.transform.localPosition.y + 2, m_Finger.transform.localPosition.z);
					m_Weapon01.transform.localPosition = new Vector3(m_Weapon01.transform.localPosition.x - 2, m_Weapon01.transform.localPosition.y + 2, m_Weapon01.transform.localPosition.z);
					m_Weapon01Light.gameObject.SetActive(false);

					m_Weapon03.spriteName = "7";
					m_Weapon03Label.text = "Skill 1";

					yield return new WaitForSeconds(1);
					m_Type = Type.Right;
					break;
			}

			// Every pass waits one physics step, including a pass that only changed state. Slide
			// speed therefore follows the fixed timestep, not the frame rate.
			yield return new WaitForFixedUpdate();
		}
	}
	#endregion
}
