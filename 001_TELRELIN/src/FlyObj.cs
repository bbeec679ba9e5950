/*
 * Drives a projectile that its owner moves step by step. SetFlyObj must be called first: it stores
 * the battle window, the start point, the speeds and the facing. After that, each FlyObjMove call
 * advances the logical position through BattleCalcBase.ActArrowMove and copies it to the
 * transform. FlyObjMove returns true once the projectile is outside the ±640 by ±360 area.
 * OnDestroy sets m_Stop, which makes later moves return false, and passes each attached effect to
 * an EffectParticlePause so the effect can finish on its own.
 */
using TELRELIN.Battle;
using TELRELIN.GameData;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飞行道具
/// </summary>
public class FlyObj : MonoBehaviour
{
    /// <summary>
    /// 击发者的ID
    /// </summary>
    [HideInInspector]
    public long m_HitHolder;
    /// <summary>
    /// 飞行道具的ID
    /// </summary>
    [HideInInspector]
    public long m_FlyObjID;
    /// <summary>
    /// 基础缩放
    /// </summary>
    [HideInInspector]
    public Vector3 ScaleBase = Vector3.one;
    /// <summary>
    /// 战斗界面
    /// </summary>
    private BattleWnd m_BattleWnd;
    /// <summary>
    /// 飞行道具特效
    /// </summary>
    public List<EffectBase> m_Effects = new List<EffectBase>();
    /// <summary>
    /// 初始化点
    /// </summary>
    private TELRELIN.Network.Protocols.GameClient.GameServer.fVector2 m_vPos;
    /// <summary>
    /// 飞行速度
    /// </summary>
    private int m_FlySpeed;
    /// <summary>
    /// X轴移动
    /// </summary>
    private float m_MoveX;
    /// <summary>
    /// Y轴移动
    /// </summary>
    private float m_MoveY;
    /// <summary>
    /// 是否停止
    /// </summary>
    private bool m_Stop;
    /// <summary>
    /// 设置飞行道具信息
    /// </summary>
    /// <param name="lHitHolder">击中者</param>
    /// <param name="vPos">起始坐标</param>
    /// <param name="iFlySpeed">飞行速度</param>
    /// <param name="fMoveX">X轴移动速度</param>
    /// <param name="fMoveY">Y轴移动速度</param>
    /// <param name="lFlyObjID">飞行道具标识ID</param>
    public void SetFlyObj(long lHitHolder, TELRELIN.Network.Protocols.GameClient.GameServer.fVector2 vPos, int iFlySpeed, float fMoveX, float fMoveY, long lFlyObjID)
    {
        m_BattleWnd = BattleWnd.g_Instance;
        m_HitHolder = lHitHolder;
        m_FlyObjID = lFlyObjID;
        m_vPos = vPos;
        m_FlySpeed = iFlySpeed;
        m_MoveX = fMoveX;
        m_MoveY = fMoveY;
        this.gameObject.transform.localPosition = BattleWnd.g_Instance.ChangeToVector3(m_vPos);
        // A negative fMoveX keeps scale (1,1,1), and zero or a positive value flips x. For
        // example, fMoveX=-2 gives one and fMoveX=3 gives (-1,1,1).
        ScaleBase = fMoveX < 0 ? Vector3.one : new Vector3(-1, 1, 1);
    }
    /// <summary>
    /// 飞行道具移动
    /// </summary>
    public bool FlyObjMove(float difTime)
    {
        if (m_Stop)
        {
            return false;
        }

        // The check uses the position from the previous step and does not move the projectile; for
        // example, x=641 returns true.
        if (this.gameObject.transform.localPosition.x > 640 ||
            this.gameObject.transform.localPosition.x < -640 ||
            this.gameObject.transform.localPosition.y > 360 ||
            this.gameObject.transform.localPosition.y < -360)
        {
            return true;
        }

        // m_vPos is overwritten here, so the next call continues from the new point.
        m_vPos = GetMove(difTime);
        this.gameObject.transform.localPosition = BattleWnd.g_Instance.ChangeToVector3(m_vPos);
        return false;
    }

    /// <summary>
    /// 获取移动后的坐标点
    /// </summary>
    /// <returns></returns>
    public TELRELIN.Network.Protocols.GameClient.GameServer.fVector2 GetMove(float difTime)
    {
        // GetMove does not store the result in m_vPos; only FlyObjMove does.
        return BattleCalcBase.ActArrowMove(m_vPos.Clone(), m_FlySpeed, m_MoveX, m_MoveY, difTime);
    }

    public void OnDestroy()
    {
        // m_Stop makes the hand-over run only once and stops any further movement.
        if (!m_Stop)
        {
            m_Stop = true;
            foreach (EffectBase fObj in m_Effects)
            {
                if (fObj != null)
                {
                    // The pause component gets new effect data that carries only the effect's id
                    // and a start time taken from nParam[5].
                    EffectParticlePause epp = fObj.gameObject.AddComponent<EffectParticlePause>();
                    if (epp != null)
                    {
                        epp.m_CreateParticle = fObj;
                        epp.m_EffectData = new TELRELIN.GameData._EFFECTDATA_();
                        epp.m_EffectData.id = fObj.m_EffectData.id;
                        epp.m_EffectData.nStartTime = fObj.m_EffectData.nParam[5];
                    }
                    // The effect's start time is reset to the current tick count, and it is marked
                    // as deletable.
                    fObj.m_StartTime = System.DateTime.Now.Ticks;
                    fObj.m_bEndShow = false;
                    fObj.m_CanDelete = true;
                }
            }
        }
    }
}
