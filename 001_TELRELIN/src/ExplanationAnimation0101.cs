/*
 * Loops a short scripted scene: two objects move sideways and play attack clips, then play a
 * second pair of clips, then hide while a ten-frame sprite sequence plays, after which the layout
 * is reset and the cycle repeats. OnEnable places both objects at fixed start positions and starts
 * Play, a coroutine state machine driven by m_Type in which each state does its timed work and
 * then picks the next state.
 */
using UnityEngine;
using System.Collections;

public class ExplanationAnimation0101 : MonoBehaviour
{
    /// <summary>
    /// States of the cycle, visited in the order Move, Attack, MonsterHurt, ShowWin and back to
    /// Move; None is never assigned in this class and would only idle.
    /// </summary>
    public enum Type : byte
    {
        None = 0,
        Move,
        Attack,
        MonsterHurt,
        ShowWin
    }

    public GameObject m_HeroSD;
    public GameObject m_MonsterSD;
    public UISprite m_WinSprite;

    /// <summary>
    /// Read by Play at the top of each pass; only OnEnable and the ShowWin state return it to Move.
    /// </summary>
    private Type m_Type;

    /// <summary>
    /// Sets the same start layout that ShowWin restores at the end of a cycle, so every cycle
    /// begins from local x -180 and 180 at y -200. Each enable starts a new Play coroutine.
    /// </summary>
    private void OnEnable()
    {
        m_HeroSD.gameObject.SetActive(true);
        m_MonsterSD.gameObject.SetActive(true);
        m_WinSprite.gameObject.SetActive(false);
        m_HeroSD.transform.localPosition = new Vector3(-180, -200, -10);
        m_MonsterSD.transform.localPosition = new Vector3(180, -200, -10);
        m_Type = Type.Move;
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        while(true)
        {
            switch (m_Type)
            {
                case Type.None:
                    break;
                case Type.Move:
                    m_HeroSD.GetComponentInChildren<SkeletonAnimation>().AnimationName = "wk";
                    m_MonsterSD.GetComponentInChildren<SkeletonAnimation>().AnimationName = "wk";
                    // 40 steps of 2 units, one per fixed update, move each object 80 units along
                    // its own negative x axis; both move in the same direction.
                    for(int _nIndex=0;_nIndex<40;_nIndex++)
                    {
                        m_HeroSD.transform.Translate(-2,0,0);
                        m_MonsterSD.transform.Translate(-2,0,0);
                        yield return new WaitForFixedUpdate();
                    }
                    m_Type = Type.Attack;
                    break;
                case Type.Attack:
                    m_HeroSD.GetComponentInChildren<SkeletonAnimation>().AnimationName = "at1";
                    m_MonsterSD.GetComponentInChildren<SkeletonAnimation>().AnimationName = "at1";
                    // Both attack clips get one second of scaled time before the state advances.
                    yield return new WaitForSeconds(1f);
                    m_Type = Type.MonsterHurt;
                    break;
                case Type.MonsterHurt:
                    m_HeroSD.GetComponentInChildren<SkeletonAnimation>().AnimationName = "fp";
                    m_MonsterSD.GetComponentInChildren<SkeletonAnimation>().AnimationName = "dg";
                    yield return new WaitForSeconds(1f);
                    m_Type = Type.ShowWin;
                    break;
                case Type.ShowWin:
                    m_HeroSD.gameObject.SetActive(false);
                    m_MonsterSD.gameObject.SetActive(false);
                    m_WinSprite.gameObject.SetActive(true);
                    // Frames win_01 to win_09 each show for 0.1 s and win_10 holds for 0.5 s, so
                    // the sequence lasts 1.4 s.
                    m_WinSprite.spriteName = "win_01";
                    yield return new WaitForSeconds(0.1f);
                    m_WinSprite.spriteName = "win_02";
                    yield return new WaitForSeconds(0.1f);
                    m_WinSprite.spriteName = "win_03";
                    yield return new WaitForSeconds(0.1f);
                    m_WinSprite.spriteName = "win_04";
                    yield return new WaitForSeconds(0.1f);
                    m_WinSprite.spriteName = "win_05";
                    yield return new WaitForSeconds(0.1f);
                    m_WinSprite.spriteName = "win_06";
                    yield return new WaitForSeconds(0.1f);
                    m_WinSprite.spriteName = "win_07";
                    yield return new WaitForSeconds(0.1f);
                    m_WinSprite.spriteName = "win_08";
                    yield return new WaitForSeconds(0.1f);
                    m_WinSprite.spriteName = "win_09";
                    yield return new WaitForSeconds(0.1f);
                    m_WinSprite.spriteName = "win_10";
                    yield return new WaitForSeconds(0.5f);
                    // Repeats the OnEnable layout and re-enters Move, so the scene loops until the
                    // coroutine is stopped.
                    m_HeroSD.gameObject.SetActive(true);
                    m_MonsterSD.gameObject.SetActive(true);
                    m_WinSprite.gameObject.SetActive(false);
                    m_HeroSD.transform.localPosition = new Vector3(-180, -200, -10);
                    m_MonsterSD.transform.localPosition = new Vector3(180, -200, -10);
                    m_Type = Type.Move;
                    break;
            }
            // Every pass, including an idle None state, ends with a fixed-step wait, so the loop
            // never spins within a single frame.
            yield return new WaitForFixedUpdate();
        }
    }
}
