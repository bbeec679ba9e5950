/*
 * Cycles a highlight frame through three hero figures, playing each one's Spine animation for 2
 * seconds while the other two stay frozen. OnEnable freezes the second and third figures and
 * starts Play at Training. In each state Play moves m_LightFrame, sets its figure's timeScale to
 * 1, waits, sets it back to 0 and names the next state.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 설명107.
/// </summary>
public class ExplanationAnimation0707 : MonoBehaviour
{
	#region Variable
	/// <summary>
	/// 타입.
	/// </summary>
	public enum Type : byte
	{
		None,
		Training,
		Accelerate,
		Consummation,
	}

	/// <summary>
	/// 영웅하이라이트.
	/// </summary>
	public UISprite m_LightFrame;

	/// <summary>
	/// 영웅퇴련SD.
	/// </summary>
	public GameObject m_TrainingHeroSD;

	/// <summary>
	/// 영웅가속SD.
	/// </summary>
	public GameObject m_AccelerateHeroSD;

	/// <summary>
	/// 영웅완숙SD.
	/// </summary>
	public GameObject m_ConsummationHeroSD;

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
		// The Training figure is not frozen here, because the first Training step sets its
		// timeScale to 1 right away.
		m_AccelerateHeroSD.GetComponentInChildren<SkeletonAnimation>().timeScale = 0;
		m_ConsummationHeroSD.GetComponentInChildren<SkeletonAnimation>().timeScale = 0;

		m_Type = Type.Training;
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

				case Type.Training:
					m_LightFrame.transform.localPosition = new Vector3(0, 110, 0);
					m_TrainingHeroSD.GetComponentInChildren<SkeletonAnimation>().timeScale = 1;

					yield return new WaitForSeconds(2);
					// A timeScale of 0 holds the animation in its current pose instead of
					// resetting it. Each figure therefore resumes where it stopped on its next
					// turn.
					m_TrainingHeroSD.GetComponentInChildren<SkeletonAnimation>().timeScale = 0;
					m_Type = Type.Accelerate;
					break;

				case Type.Accelerate:
					m_LightFrame.transform.localPosition = new Vector3(0, -35, 0);
					m_AccelerateHeroSD.GetComponentInChildren<SkeletonAnimation>().timeScale = 1;

					yield return new WaitForSeconds(2);
					m_AccelerateHeroSD.GetComponentInChildren<SkeletonAnimation>().timeScale = 0;
					m_Type = Type.Consummation;
					break;

				case Type.Consummation:
					m_LightFrame.transform.localPosition = new Vector3(0, -180, 0);
					m_ConsummationHeroSD.GetComponentInChildren<SkeletonAnimation>().timeScale = 1;

					yield return new WaitForSeconds(2);
					m_ConsummationHeroSD.GetComponentInChildren<SkeletonAnimation>().timeScale = 0;
					m_Type = Type.Training;
					break;
			}

			yield return new WaitForFixedUpdate();
		}
	}
	#endregion
}
