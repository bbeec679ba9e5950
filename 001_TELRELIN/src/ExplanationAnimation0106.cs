/*
 * Loops a tutorial in which a finger swipe makes the hero walk right toward the monster and the
 * monster plays "at1". A swipe back then makes the hero walk home. OnEnable resets the finger and
 * hero positions and both animations, then starts Play, which steps m_Type once per physics step.
 */
using UnityEngine;
using System.Collections;

public class ExplanationAnimation0106 : MonoBehaviour
{
	public GameObject m_HeroSD;
	public GameObject m_MonsterSD;
	public UISprite m_Finger;

	public enum Type : byte
	{
		None,
		FingerDragRight,
		HeroMoveRight,
		MonsterAttack,
		FingerDragLeft,
		HeroMoveLeft,
	}
	Type m_Type;

	void OnEnable()
	{
		m_Finger.transform.localPosition = new Vector3 (-160, -130, -10);
		m_HeroSD.transform.localPosition = new Vector3 (-160, -200, -5);
		m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
		m_MonsterSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
		m_Type = Type.FingerDragRight;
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
			case Type.FingerDragRight:
				// Starting from -160 and moving 10 units per pass, the finger reaches 0 after 16
				// passes.
				if (m_Finger.transform.localPosition.x < 0)
				{
					m_Finger.transform.Translate (new Vector3 (10, 0, 0));
				}
				else if (m_Finger.transform.localPosition.x >= 0)
				{
					m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "wk";
					// Turning the hero 180 degrees about Y reverses its local x axis, so the
					// Translate of -5 in HeroMoveRight moves it right, 32 passes from -160 to 0
					// with no scaling.
					m_HeroSD.transform.localRotation = Quaternion.Euler (0, 180, 0);
					m_Type = Type.HeroMoveRight;
				}
				break;
			case Type.HeroMoveRight:
				if (m_HeroSD.transform.localPosition.x < 0)
				{
					m_HeroSD.transform.Translate (new Vector3 (-5, 0, 0));
				}
				else if (m_HeroSD.transform.localPosition.x >= 0)
				{
					m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
					m_Type = Type.MonsterAttack;
				}
				break;
			// This state lasts one pass only. The monster keeps "at1" until HeroMoveLeft finishes
			// and sets it back.
			case Type.MonsterAttack:
				m_MonsterSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "at1";
				m_Type = Type.FingerDragLeft;
				break;
			case Type.FingerDragLeft:
				if (m_Finger.transform.localPosition.x > -160)
				{
					m_Finger.transform.Translate (new Vector3 (-10, 0, 0));
				}
				else if (m_Finger.transform.localPosition.x <= -160)
				{
					m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "wk";
					m_HeroSD.transform.localRotation = Quaternion.Euler (0, 0, 0);
					m_Type = Type.HeroMoveLeft;
				}
				break;
			case Type.HeroMoveLeft:
				if (m_HeroSD.transform.localPosition.x > -160)
				{
					// With the rotation back at 0, the same -5 step now moves the hero left until
					// it reaches -160.
					m_HeroSD.transform.Translate (new Vector3 (-5, 0, 0));
				}
				else if (m_HeroSD.transform.localPosition.x <= -160)
				{
					m_HeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
					m_MonsterSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
					m_Type = Type.FingerDragRight;
				}
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
	}
}
