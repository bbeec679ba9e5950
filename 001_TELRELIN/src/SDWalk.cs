/*
 * Moves a small character between random walks and pauses inside the rectangle set by the four
 * limits. SetAction chooses an action. A stay plays the stay animation for 3 seconds. A walk
 * points the position tween at a random point and waits until the tween turns itself off. Each
 * coroutine calls SetAction when it ends, so the loop runs until StopAllDoing stops the coroutines
 * held in m_Coroutines. SetData stops any running loop, so StartAni has to be called afterwards to
 * begin again.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;

public class SDWalk : MonoBehaviour
{
    public float m_MoveSpeed = 20f;
    public GameObject m_SDObj;
    public TweenPosition m_SDMove;
    public float m_RightLimit;
    public float m_LeftLimit;
    public float m_UpLimit;
    public float m_DownLimit;

    private HeroEquipAttach m_SDAnime;
    private bool m_IsStart;
    private Action m_NowAction;
    /// <summary>
    /// Keeps every coroutine started by SetAction so that StopAllDoing can end the loop.
    /// </summary>
    private System.Collections.Generic.List<Coroutine> m_Coroutines = new System.Collections.Generic.List<Coroutine>();

    private enum Action
    {
        WALK,
        STAY,
        COUNT,
    }

    public void SetData(HeroEquipAttach SDheroAni)
    {
        if (SDheroAni == null)
            return;
        // Stops the old loop before the animation is replaced, so no coroutine drives the previous
        // one.
        StopAni();

        m_SDAnime = SDheroAni;
        m_SDObj.transform.localRotation = new Quaternion(0, 0, 0, 0);

        if (m_IsStart && this.gameObject.activeSelf)
        {
            StopAllDoing();
            m_SDMove.enabled = false;
            SetAction();
        }
        

    }
	
    public void StartAni()
    {
        m_IsStart = true;
        m_SDMove.enabled = false;
        SetAction();
    }
    
    public void StopAni()
    {
        m_IsStart = false;
        m_SDMove.enabled = false;

        StopAllDoing();
    }

    void OnDestroy()
    {
        StopAllDoing();
    }

    private void SetAction()
    {
        m_NowAction = (Action)Utility.GetRandomInt(0, (int)Action.COUNT-1);
        switch (m_NowAction)
        {
            case Action.STAY:
                {
                    m_Coroutines.Add(StartCoroutine(StayAnime()));
                }
                break;
            case Action.WALK:
                {
                    Vector3 orignal = this.gameObject.transform.localPosition;
                    float x = Random.Range(m_LeftLimit, m_RightLimit);
                    float y = Random.Range(m_DownLimit, m_UpLimit);
                    // z follows height: y=50 gives z=5.
                    Vector3 target = new Vector3(x , y, y/10);

                    m_SDAnime.transform.localRotation = new Quaternion(0, orignal.x < target.x ? 180f : 0, 0, 0);
                    m_SDMove.from = orignal;
                    m_SDMove.to = target;
                    // Keeps the speed constant: a distance of 100 at m_MoveSpeed 20 takes 5
                    // seconds.
                    m_SDMove.duration = Vector3.Distance(orignal, target) / m_MoveSpeed;

                    m_Coroutines.Add(StartCoroutine(WalkAnime()));
                }
                break;
        }
    }

    private void StopAllDoing()
    {
        foreach (Coroutine item in m_Coroutines)
        {
            StopCoroutine(item);
        }
        // Already-stopped handles are dropped so they are not stopped again.
        m_Coroutines.Clear();
    }

    private IEnumerator WalkAnime()
    {
        m_SDAnime.SetMove();
        m_SDMove.ResetToPlay(true);
        m_SDMove.enabled = true;
        // The walk counts as finished only when the tween's enabled flag goes false.
        while (m_SDMove.enabled)
        {
            yield return null;
        }
        SetAction();
    }

    private IEnumerator StayAnime()
    {
        m_SDAnime.SetStay();
        yield return new WaitForSeconds(3);
        SetAction();
    }
}
