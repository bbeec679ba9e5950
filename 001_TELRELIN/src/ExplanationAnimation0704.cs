/*
 * Cycles a highlight frame over three rows: a hero figure, a locked area and a reputation heart.
 * OnEnable resets the lock sprite, the reputation text and both tweens, then starts Play. In each
 * state Play moves m_LightFrame to that row, runs the row's animation for a fixed time, stops it
 * and sets the next state.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 설명102.
/// </summary>
public class ExplanationAnimation0704 : MonoBehaviour
{
	#region Variable
	/// <summary>
	/// 타입.
	/// </summary>
	public enum Type : byte
	{
		None,
		Hero,
		Stage,
		Reputation,
	}

	/// <summary>
	/// 영웅하이라이트.
	/// </summary>
	public UISprite m_LightFrame;

	/// <summary>
	/// 영웅SD.
	/// </summary>
	public GameObject m_HeroSD;

	/// <summary>
	/// 구역막음.
	/// </summary>
	public UISprite m_Lock;

	/// <summary>
	/// 명성.
	/// </summary>
	public UISprite m_Heart;

	/// <summary>
	/// 명성퍼센트.
	/// </summary>
	public UILabel m_Reputation;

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
		m_Lock.spriteName = "lock_locked";
		// Each tween stays off until its own state turns it on, so only the highlighted item
		// moves.
		m_Lock.GetComponent<TweenPosition>().enabled = false;
		m_Reputation.text = "100%";
		m_Heart.GetComponent<TweenPosition>().enabled = false;

		m_Type = Type.Hero;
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

				case Type.Hero:
					m_LightFrame.transform.localPosition = new Vector3(0, 110, 0);
					// Enabling the SkeletonAnimation component lets the figure animate for 2
					// seconds. Disabling it afterwards stops it updating.
					m_HeroSD.GetComponentInChildren<SkeletonAnimation>().enabled = true;

					yield return new WaitForSeconds(2);
					m_HeroSD.GetComponentInChildren<SkeletonAnimation>().enabled = false;
					m_Type = Type.Stage;
					break;

				case Type.Stage:
					m_LightFrame.transform.localPosition = new Vector3(0, -35, 0);
					m_Lock.GetComponent<TweenPosition>().enabled = true;

					// Two unlocked/locked blinks at 0.5 seconds each take 2 seconds in all. They
					// end on "lock_locked", the sprite OnEnable sets.
					m_Lock.spriteName = "lock_unlocked";
					yield return new WaitForSeconds(0.5f);
					m_Lock.spriteName = "lock_locked";
					yield return new WaitForSeconds(0.5f);

					m_Lock.spriteName = "lock_unlocked";
					yield return new WaitForSeconds(0.5f);
					m_Lock.spriteName = "lock_locked";
					yield return new WaitForSeconds(0.5f);

					m_Lock.GetComponent<TweenPosition>().enabled = false;
					m_Type = Type.Reputation;
					break;

				case Type.Reputation:
					m_LightFrame.transform.localPosition = new Vector3(0, -180, 0);
					m_Heart.GetComponent<TweenPosition>().enabled = true;

					// Counts 0%, 50%, 100% at 0.8 seconds each, 2.4 seconds in all. It ends on the
					// same "100%" that OnEnable shows.
					m_Reputation.text = "0%";
					yield return new WaitForSeconds(0.8f);
					m_Reputation.text = "50%";
					yield return new WaitForSeconds(0.8f);
					m_Reputation.text = "100%";
					yield return new WaitForSeconds(0.8f);

					m_Heart.GetComponent<TweenPosition>().enabled = false;
					m_Type = Type.Hero;
					break;
			}

			yield return new WaitForFixedUpdate();
		}
	}
	#endregion
}
