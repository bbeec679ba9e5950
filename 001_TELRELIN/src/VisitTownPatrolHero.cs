/*
 * Drives one wandering monster in a friend's town view: a factory places it on a random patrol
 * node under the window, SetMonster gives it a hero model and starts an endless patrol, and a
 * click plays a short hit animation and reports the kill to the server. The patrol is a chain of
 * coroutines: HeroTurn picks a random successor node from TownPatrol's adjacency table, and
 * HeroMove walks there in fixed steps before calling HeroTurn again. All monsters share the
 * window's m_isShowFighting flag, so only one hit animation runs at a time. SetMonster must run
 * after creation, because the patrol and the click both need m_HeroSD and the handler it installs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using GameData = TELRELIN.GameData;
/// <summary>
/// 小野怪
/// </summary>
public class VisitTownPatrolHero : MonoBehaviour
{
    /// <summary>
    /// Window this monster belongs to, taken from VisitTownWnd.g_Instance at creation; it supplies
    /// m_NowData for the kill packet and the shared fight flag.
    /// </summary>
    [HideInInspector]
    public VisitTownWnd m_VisitTownWindow;
    [HideInInspector]
    public int m_MonsterIndex;
    [HideInInspector]
    /// <summary>
    /// // SD scipt的地方
    /// </summary>
    public HeroEquipAttach m_HeroSD;
    /// <summary>
    /// Index into TownPatrol.TownNodes of the node the current leg started from; m_NextNodeIndex is
    /// the leg's target.
    /// </summary>
    [HideInInspector]
    public int m_CurrentNodeIndex;
    [HideInInspector]
    public int m_NextNodeIndex;
    /// <summary>
    /// Slot number sent back in the kill packet as cPos; the window assigns 1 to 5, one for each
    /// entry of its m_Monsters array.
    /// </summary>
    [HideInInspector]
    public byte m_Pos;
    bool m_CanAddFeel = false;
    /// <summary>
    /// 创建VisitTownPatrolHero
    /// </summary>
    /// <param name="parentTransform"></param>
    public static VisitTownPatrolHero CreateVisitTownPatrolHero(Transform parentTransform)
    {
        // Returns null both when the prefab fails to load and when no visit window exists; in the
        // second case the fresh instance is destroyed first, so callers get either an attached
        // monster or nothing.
        VisitTownPatrolHero _VisitTownPatrolHero = GData.dataLoadManager.LoadUI<VisitTownPatrolHero>("THSGUIEx/TownWnd/VisitTownPatrolHero", true);
        if (_VisitTownPatrolHero == null)
        {
            return null;
        }
        if (null == VisitTownWnd.g_Instance)
        {
            DestroyImmediate(_VisitTownPatrolHero.gameObject);
            return null;
        }
        _VisitTownPatrolHero.m_VisitTownWindow = VisitTownWnd.g_Instance;
        _VisitTownPatrolHero.transform.SetParent(parentTransform);
        // The start node is random, so monsters usually begin apart; the index must stay valid for
        // both TownPatrol.TownNodes and TownPatrol.NextTownNodeIndexs.
        _VisitTownPatrolHero.m_CurrentNodeIndex = Utility.GetRandomInt(0, 18);


        _VisitTownPatrolHero.gameObject.transform.localPosition = TownPatrol.TownNodes[_VisitTownPatrolHero.m_CurrentNodeIndex];
        _VisitTownPatrolHero.gameObject.SetActive(true);
        return _VisitTownPatrolHero;
    }
    void OnDisable()
    {

    }
    /// <summary>
    /// 设置野怪根据传入的heroData
    /// </summary>
    /// <param name="nMonsterIndex">野怪的Pos</param>
    public void SetMonster(byte nMonsterIndex,uint uHeroXID)
    {
        m_Pos = nMonsterIndex;
        // Enabling the collider makes the monster clickable; ShowFighting turns it off again after
        // the hit.
        GetComponent<Collider>().enabled = true;
        SetHeroObj(uHeroXID);
        HeroTurn();
        UIEventListener.Get(gameObject).onClick = OnClickMonster;
        // Z is set to the model's world y, the same rule HeroMove applies after every step.
        m_VisitTownWindow.AdjustPositionZ(m_HeroSD.transform, m_HeroSD.transform.position.y);
    }
    public void SetHeroObj(uint uHeroXID)
    {
        // An id missing from the hero table returns before any model is built, leaving m_HeroSD as
        // it was.
        GameData._HERODATA_ _HeroXML = GameData._GAMEDATA_<uint, GameData._HERODATA_>.GetData(uHeroXID);
        if (null == _HeroXML)
        {
            return;
        }
        // The model is built only once; a later call with another id keeps the existing model.
        if (null == m_HeroSD)
        {
            m_HeroSD = HeroEquipAttach.CreateSD();
            m_HeroSD.AddOnlySDObj(uHeroXID);
            m_HeroSD.SetMove();
            GameMainObject.InitTransform(transform, m_HeroSD.transform, null);
            // X and y use the table's scale, and z scale is zero.
            m_HeroSD.gameObject.transform.localScale = new Vector3(_HeroXML.fScale, _HeroXML.fScale, 0f);
        }
    }
    /// <summary>
    /// 计算英雄下一个目的地并且交给英雄移动函数
    /// </summary>
    private void HeroTurn()
    {
        Vector3 _NextNode = new Vector3();
        // Random.Range with int bounds excludes the upper bound, so every listed successor of the
        // current node is equally likely.
        m_NextNodeIndex = TownPatrol.NextTownNodeIndexs[m_CurrentNodeIndex][UnityEngine.Random.Range(0, TownPatrol.NextTownNodeIndexs[m_CurrentNodeIndex].Length)];//找到下一个Node
        _NextNode = TownPatrol.TownNodes[m_NextNodeIndex];//得到下一个Node的XYZ
        StartCoroutine(HeroMove(_NextNode));
    }
    /// <summary>
    /// 英雄移动函数
    /// </summary>
    /// <param name="nextPosition"></param>
    /// <returns></returns>
    private IEnumerator HeroMove(Vector3 nextNode)
    {
        // A zero-vector target ends the coroutine without calling HeroTurn, which stops this
        // monster's patrol for good.
        if (nextNode == new Vector3())
        {
            yield break;
        }
        Vector3 _CurrentNode = transform.localPosition;
        // The step is a fixed 1.6 local units per physics tick. For example, a leg 10 long leaves
        // 8.4, 6.8, 5.2, 3.6, 2.0 and then 0.4 to go, and it stops after six steps because 0.4 is
        // not above 1.6. The hero is not snapped onto the node, and the next leg starts from
        // wherever it stopped.
        Vector3 _TowardUnit = (nextNode - _CurrentNode).normalized * 1.6f;
        while ((transform.localPosition - nextNode).magnitude > _TowardUnit.magnitude)
        {
            // Walking pauses whenever the model is not in its Move state, and it resumes at the
            // same point of the leg.
            while (m_HeroSD.m_NowState != HeroEquipAttach.HeroState.Move)
            {
                yield return new WaitForFixedUpdate();
            }
            // Facing is decided from the leg's start, not the current position: moving left or
            // straight up or down keeps the default rotation, and moving right turns the model 180
            // degrees about y.
            if (_CurrentNode.x >= nextNode.x)//左或者右
            {
                m_HeroSD.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            else
            {
                m_HeroSD.transform.localRotation = Quaternion.Euler(Vector3.up * 180f);
            }
            transform.localPosition += _TowardUnit;
            if (m_VisitTownWindow != null)
            {
                m_VisitTownWindow.AdjustPositionZ(m_HeroSD.transform, m_HeroSD.transform.position.y);
            }
            yield return new WaitForFixedUpdate();
        }
        // Arrival hands over to the next leg, so the patrol repeats until a zero target ends it or
        // the object stops its coroutines.
        m_CurrentNodeIndex = m_NextNodeIndex;
        HeroTurn();
    }
    /// <summary>
    /// 野怪被点击调用发送消息给Server
    /// </summary>
    /// <param name="monsterObject"></param>
    private void OnClickMonster(GameObject monsterObject)
    {
        if (null == m_VisitTownWindow)
        {
            return;
        }
        // One flag on the window covers all monsters, so clicks on any monster are ignored while a
        // hit is playing.
        if (m_VisitTownWindow.m_isShowFighting)
        {
            return;
        }
        // Removing the handler first stops a second click on this monster from starting another
        // fight and sending a second packet.
        UIEventListener.Get(gameObject).onClick = null;
        StartCoroutine(ShowFighting(this, transform.position));
    }
    /// <summary>
    /// 野怪被打的效果
    /// </summary>
    /// <param name="fightPosition"></param>
    /// <returns></returns>
    public IEnumerator ShowFighting(VisitTownPatrolHero monster, Vector3 fightPosition)
    {
        m_VisitTownWindow.m_isShowFighting = true;
        Vector3 originMonsterPosition = monster.transform.position;
        // For the hit pose, the monster moves 40 units right of the click point with z 0, and the
        // model's z goes to -440.
        monster.transform.position = new Vector3(fightPosition.x + 40f, fightPosition.y, 0f);
        m_VisitTownWindow.AdjustPositionZ(monster.m_HeroSD.transform, -440f);
        monster.m_HeroSD.transform.localRotation = Quaternion.Euler(Vector3.zero);
        monster.m_HeroSD.SetHurt(true);
        yield return new WaitForSeconds(0.5f);
        // The packet goes out after the 0.5 second hit delay and before the model is hidden.
        SendKillMonster();
        monster.m_HeroSD.gameObject.SetActive(false);
        // The saved world position is restored as a world position.
        monster.transform.position = originMonsterPosition;
        // With its collider off, the monster can no longer be clicked. It stays in the window's
        // m_Monsters slot, so SetMonsters does not refill that slot.
        monster.GetComponent<Collider>().enabled = false;
        // Clearing the flag last lets clicks on other monsters through again.
        m_VisitTownWindow.m_isShowFighting = false;
    }
    public void SendKillMonster()
    {
        C2M_FriendBeatMonster c2m = new C2M_FriendBeatMonster();
        c2m.pUserID = GData.PlayerParams.m_pInviteId;
        c2m.pUserName = GData.PlayerParams.m_pName;
        c2m.pFriendID = m_VisitTownWindow.m_NowData.pFriendID;
        c2m.pFriendName = m_VisitTownWindow.m_NowData.pFriendName;
        // cPos tells the server which of the five slots was beaten.
        c2m.cPos = m_Pos;
        MainScreenControll.g_Instance.PostPacket(c2m);
    }
}
