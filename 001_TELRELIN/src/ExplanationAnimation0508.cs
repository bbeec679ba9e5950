/*
 * Loops a demo in which a finger sprite moves diagonally up-left, drags a hero icon left across
 * the screen, and a hero figure then appears for one second with the tag background switched.
 * OnEnable resets positions and visibility and starts Play, which advances through m_Type one
 * fixed-update step at a time.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 설명62.
/// </summary>
public class ExplanationAnimation0508 : MonoBehaviour
{
	#region Variable
	/// <summary>
	/// 타입.
	/// </summary>
	public enum Type : byte
	{
		None,
		FingerMove,
		FingerDrag,
		ShowHeroSD,
	}

	/// <summary>
	/// 손가락.
	/// </summary>
	public UISprite m_Finger;

	/// <summary>
	/// 영웅아이콘.
	/// </summary>
	public UISprite m_HeroIcon;

	/// <summary>
	/// 영웅태그배경.
	/// </summary>
	public UISprite m_HeroTagBackground;

	/// <summary>
	/// 영웅SD.
	/// </summary>
	public GameObject m_HeroSD;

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
		m_Finger.transform.localPosition = new Vector3(270, -210, -15);
		m_HeroIcon.transform.localPosition = new Vector3(170, -100, -10);
		m_HeroIcon.gameObject.SetActive(false);
		m_HeroSD.SetActive(false);
		m_HeroTagBackground.spriteName = "hero tag background_null";

		m_Type = Type.FingerMove;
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

				case Type.FingerMove:
					// After a drag the finger is hidden. The first pass of a new cycle only
					// reactivates it, and movement starts on the next pass.
					if (m_Finger.isActiveAndEnabled)
					{
						// Moves by (-5, 5) while x > 200 and y < -140. It moves on to the drag
						// only when x <= 200 and y >= -140 hold together.
						if (m_Finger.transform.localPosition.x > 200 && m_Finger.transform.localPosition.y < -140)
							m_Finger.transform.Translate(new Vector3(-5, 5, 0));
						else if (m_Finger.transform.localPosition.x <= 200 && m_Finger.transform.localPosition.y >= -140)
							m_Type = Type.FingerDrag;
					}
					else
					{
						m_Finger.gameObject.SetActive(true);
					}
					break;

				case Type.FingerDrag:
					if (m_HeroIcon.isActiveAndEnabled)
					{
						if (m_Finger.transform.localPosition.x > -130)
						{
							m_Finger.transform.Translate(new Vector3(-5, 0, 0));
							m_HeroIcon.transform.Translate(new Vector3(-5, 0, 0));
						}
						else if (m_Finger.transform.localPosition.x <= -130)
						{
							// Hides the finger and icon and resets them to the positions OnEnable
							// uses, so every cycle repeats the first.
							m_Finger.gameObject.SetActive(false);
							m_HeroIcon.gameObject.SetActive(false);
							m_Finger.transform.localPosition = new Vector3(270, -210, -15);
							m_HeroIcon.transform.localPosition = new Vector3(170, -100, -10);

							m_Type = Type.ShowHeroSD;
						}
					}
					else
					{
						m_HeroIcon.gameObject.SetActive(true);
					}
					break;

				case Type.ShowHeroSD:
					// This state takes two passes. The first only shows the hero figure. The
					// second switches the tag sprite, holds for one second, then hides the figure
					// and restores the background.
					if (m_HeroSD.activeSelf)
					{
						m_HeroTagBackground.spriteName = "hero tag background_exist";
						yield return new WaitForSeconds(1);
						m_HeroSD.SetActive(false);
						m_HeroTagBackground.spriteName = "hero tag background_null";
						m_Type = Type.FingerMove;
					}
					else
						m_HeroSD.SetActive(true);
					break;
			}

			yield return new WaitForFixedUpdate();
		}
	}
	#endregion
}
