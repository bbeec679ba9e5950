/*
 * Runs a window where the player spreads a pool of points over four tech types (ATK, DEF, MONEY,
 * EXP) and sends the result to the server. Create builds a single instance; Start calls SetData,
 * which reads the saved tech levels and the point total for the current GOLD building level, then
 * wires the buttons. The plus and minus handlers only change pending counts and the free pool on
 * screen. The OK button builds a before/after summary and, once the player confirms, SendTechLevel
 * posts the pending levels; the reset button posts a reset request after its own confirmation.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GoldChainWnd : BaseWnd {
    public GameObject m_BackBtn;
    public GameObject m_BackMainWndBtn;
    public GameObject m_OKBtn;
    public GameObject m_ResetBtn;
    public UILabel m_WndTitle;
    public UILabel m_PointValues;
    public UILabel m_AtkDetail;
    public GameObject m_AtkPlusBtn;
    public GameObject m_AtkLessBtn;
    public UILabel m_AtkPoint;
    public UILabel m_DefDetail;
    public GameObject m_DefPlusBtn;
    public GameObject m_DefLessBtn;
    public UILabel m_DefPoint;
    public UILabel m_ExpDetail;
    public GameObject m_ExpPlusBtn;
    public GameObject m_ExpLessBtn;
    public UILabel m_ExpPoint;
    public UILabel m_MoneyDetail;
    public GameObject m_MoneyPlusBtn;
    public GameObject m_MoneyLessBtn;
    public UILabel m_MoneyPoint;

	/// <summary>
	/// Single open window; Create returns early while this is set.
	/// </summary>
	public static GoldChainWnd g_Instance = null;

    /// <summary>
    /// Free points still to spend: the GOLD row's total minus saved levels (whose tech row is open)
    /// minus pending additions.
    /// </summary>
    private uint m_TotalPoints = 0;
    /// <summary>
    /// Row for the current GOLD level; it stays null at level 0, which leaves every minus button
    /// inert.
    /// </summary>
    private _GOLDCHAIN_ m_NowGoldChainXml = null;

    /// <summary>
    /// Pending levels, changed by the plus and minus buttons; an entry is sent only when it exceeds
    /// the matching saved level below.
    /// </summary>
    private uint m_NewAtkCount = 0;
    private uint m_NewDefCount = 0;
    private uint m_NewMoneyCount = 0;
    private uint m_NewExpCount = 0;

    /// <summary>
    /// Levels already saved on the server, copied from player tech data in SetData.
    /// </summary>
    private uint m_OldAtkCount = 0;
    private uint m_OldDefCount = 0;
    private uint m_OldMoneyCount = 0;
    private uint m_OldExpCount = 0;

	/// <summary>
	/// Called by OnBackBtn before the window is destroyed; with no action set, the back button does
	/// nothing.
	/// </summary>
	private Action m_BackAction;

    /// <summary>
    /// Effect percentages for the saved level (Origin) and the pending level (New), shown side by
    /// side in the confirmation text.
    /// </summary>
    private double m_OriginAtk = 0;
    private double m_NewAtk = 0;

    private double m_OriginDef = 0;
    private double m_NewDef = 0;
    
    private double m_OriginMoney = 0;
    private double m_NewMoney = 0;
    
    private double m_OriginExp = 0;
    private double m_NewExp = 0;

	/// <summary>
	/// Loads the window under the main panel, registers OnBackBtn on the main screen's back-event
	/// stack, and sets which main-screen panels are shown while the window is open.
	/// </summary>
	public static void Create(Action backAction) {
		if (g_Instance != null)
			return;
		
		TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.Tutor_DefineOfPiggyBanner));
		
		g_Instance = GData.dataLoadManager.LoadUI<GoldChainWnd>("CalraRio/GoldChainWnd/GoldChainWnd");
		g_Instance.transform.parent = GData.m_MainPanel.transform;
		g_Instance.m_BackAction = backAction;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);

        if(MainScreenControll.g_Instance != null) {
            MainScreenControll.g_Instance.m_DisAbleObj[CMainWindEvt.EVT_TOP].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[CMainWindEvt.EVT_CHAT].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[CMainWindEvt.EVT_SCROLLTEXT].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[CMainWindEvt.EVT_QUICKBAR].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[CMainWindEvt.EVT_QUICKACCESS].SetActive(true);
        }
	}

    /// <summary>
    /// SetData must run before the handlers are wired, because the handlers compare against the
    /// counts and pool that it fills.
    /// </summary>
    protected override void Start() {
        SetData();

        m_BackBtn.SetActive(false);
        m_BackMainWndBtn.SetActive(false);

        UIEventListener.Get(m_OKBtn).onClick = OnSendTechLevelUp;
        UIEventListener.Get(m_ResetBtn).onClick = OnSendTechReset;
        UIEventListener.Get(m_AtkPlusBtn).onClick =(GameObject go) => { ReviewAddPoint(_Tech_.TechType.TechType_ATK); };
        UIEventListener.Get(m_AtkLessBtn).onClick = (GameObject go) => { ReviewLessPoint(_Tech_.TechType.TechType_ATK); };
        UIEventListener.Get(m_DefPlusBtn).onClick = (GameObject go) => { ReviewAddPoint(_Tech_.TechType.TechType_DEF); };
        UIEventListener.Get(m_DefLessBtn).onClick = (GameObject go) => { ReviewLessPoint(_Tech_.TechType.TechType_DEF); };
        UIEventListener.Get(m_ExpPlusBtn).onClick = (GameObject go) => { ReviewAddPoint(_Tech_.TechType.TechType_EXP); };
        UIEventListener.Get(m_ExpLessBtn).onClick = (GameObject go) => { ReviewLessPoint(_Tech_.TechType.TechType_EXP); };
        UIEventListener.Get(m_MoneyPlusBtn).onClick = (GameObject go) => { ReviewAddPoint(_Tech_.TechType.TechType_MONEY); };
        UIEventListener.Get(m_MoneyLessBtn).onClick = (GameObject go) => { ReviewLessPoint(_Tech_.TechType.TechType_MONEY); };
    }

    /// <summary>
    /// Rebuilds all counts, labels and the free pool from player data, dropping any pending changes
    /// and green highlights.
    /// </summary>
    public void SetData() {
        //Get GoldChain Level
        DB_BUILD_DATA _BuildData = GData.PlayerParams.m_BuildDataS.Values.ToList().Find(r => r.uBuildID == (uint)_BUILD_.BuildType.BuildType_GOLD);
        m_NewAtkCount = 0;
        m_NewDefCount = 0;
        m_NewMoneyCount = 0;
        m_NewExpCount = 0;

        uint _uNowLevel = 0;

        if (_BuildData != null) {
            // When the building's stored time (as ticks) is later than server time, the level
            // counted is one less; for example, cLevel 5 with a future time gives level 4.
            if (new DateTime(_BuildData.lGetTime) > GData.ServerTime)
                _uNowLevel = Convert.ToUInt32(_BuildData.cLevel - 1);
            else
                _uNowLevel = Convert.ToUInt32(_BuildData.cLevel);
        }

        // At level 0 no GOLD row is loaded, so m_TotalPoints keeps its previous value and
        // m_NowGoldChainXml stays null.
        if (_uNowLevel != 0) {
            m_NowGoldChainXml = _GAMEDATA_<uint, _GOLDCHAIN_>.GetData(_uNowLevel);
            m_TotalPoints = m_NowGoldChainXml.uTotalPoint;
        }

        m_WndTitle.text = _STRINGDATA_.GetString(4002u) + " Lv." + _uNowLevel; 

        // Each row is reset to zero and white first, so a tech type with no saved data shows 0
        // with an empty detail.
        m_AtkPoint.text = m_NewAtkCount.ToString();
        m_AtkPoint.color = Color.white;
        m_AtkDetail.text = string.Empty;
        m_AtkDetail.color = Color.white;

        m_DefPoint.text = m_NewDefCount.ToString();
        m_DefPoint.color = Color.white;
        m_DefDetail.text = string.Empty;
        m_DefDetail.color = Color.white;

        m_MoneyPoint.text = m_NewMoneyCount.ToString();
        m_MoneyPoint.color = Color.white;
        m_MoneyDetail.text = string.Empty;
        m_MoneyDetail.color = Color.white;

        m_ExpPoint.text = m_NewExpCount.ToString();
        m_ExpPoint.color = Color.white;
        m_ExpDetail.text = string.Empty;
        m_ExpDetail.color = Color.white;

        // Tech rows are keyed by type base plus level: ATK 100, DEF 200, MONEY 300, EXP 400, so
        // saved ATK level 3 reads row 103.
        foreach (DB_TECH_DATA _TechData in GData.PlayerParams.m_TechDataS.Values) {
            if (_TechData.uTechID == (uint)_Tech_.TechType.TechType_ATK) {
                m_NewAtkCount = _TechData.cLevel;
                m_OldAtkCount = _TechData.cLevel;
                m_AtkPoint.text = m_NewAtkCount.ToString();
                _Tech_ _TechXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(100 + _TechData.cLevel));
                if (_TechXml != null && _TechXml.bOpen) {
                    // Saved levels are taken from the pool only when their row exists and is open;
                    // otherwise the count is shown but the pool keeps those points.
                    m_TotalPoints -= _TechData.cLevel;
                    m_AtkDetail.text = _TechXml.pComment;
                    // pEffect is a fraction parsed with invariant culture, scaled to a percentage
                    // and rounded to one decimal: "0.125" becomes 12.5.
                    m_OriginAtk = Math.Round(Double.Parse(_TechXml.pEffect, CultureInfo.InvariantCulture) * 100, 1);
                }
            }
            else if (_TechData.uTechID == (uint)_Tech_.TechType.TechType_DEF) {
                m_NewDefCount = _TechData.cLevel;
                m_OldDefCount = _TechData.cLevel;
                m_DefPoint.text = m_NewDefCount.ToString();
                _Tech_ _TechXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(200 + _TechData.cLevel));
                if (_TechXml != null && _TechXml.bOpen) {
                    m_TotalPoints -= _TechData.cLevel;
                    m_DefDetail.text = _TechXml.pComment;
                    m_OriginDef = Math.Round(Double.Parse(_TechXml.pEffect, CultureInfo.InvariantCulture) * 100, 1);
                }
            }
            else if (_TechData.uTechID == (uint)_Tech_.TechType.TechType_MONEY) {
                m_NewMoneyCount = _TechData.cLevel;
                m_OldMoneyCount = _TechData.cLevel;
                m_MoneyPoint.text = m_NewMoneyCount.ToString();
                _Tech_ _TechXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(300 + _TechData.cLevel));
                if (_TechXml != null && _TechXml.bOpen) {
                    m_TotalPoints -= _TechData.cLevel;
                    m_MoneyDetail.text = _TechXml.pComment;
                    m_OriginMoney = Math.Round(Double.Parse(_TechXml.pEffect, CultureInfo.InvariantCulture) * 100, 1);
                }
            }
            else if (_TechData.uTechID == (uint)_Tech_.TechType.TechType_EXP) {
                m_NewExpCount = _TechData.cLevel;
                m_OldExpCount = _TechData.cLevel;
                m_ExpPoint.text = m_NewExpCount.ToString();
                _Tech_ _TechXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(400 + _TechData.cLevel));
                if (_TechXml != null && _TechXml.bOpen) {
                    m_TotalPoints -= _TechData.cLevel;
                    m_ExpDetail.text = _TechXml.pComment;
                    m_OriginExp = Math.Round(Double.Parse(_TechXml.pEffect, CultureInfo.InvariantCulture) * 100, 1);
                }
            }
        }

        // The pool label is written once, after every saved level has been subtracted.
        m_PointValues.text = _STRINGDATA_.GetString(4101u) + ":" + m_TotalPoints;     
    }

    /// <summary>
    /// Destroys the window only after the back action has run; without an action set, both steps
    /// are skipped.
    /// </summary>
    public void OnBackBtn(GameObject obj) {
        if (m_BackAction != null) {
			m_BackAction();
			Destroy(gameObject);
		}
    }

    /// <summary>
    /// Closes this window first, then the town window if one is open.
    /// </summary>
    public void OnBackMainWnd(GameObject obj) {
        OnBackBtn(null);
        if (TownWnd.g_Instance != null)
            TownWnd.g_Instance.Close(null);
    }

    /// <summary>
    /// Builds one line per tech type whose pending level is above its saved level, in the form
    /// label:old%-&gt;new%; for example, saved 10 and pending 12.5 give "…:10%-&gt;12.5%".
    /// </summary>
    public void OnSendTechLevelUp(GameObject go) {
        string _strMessage = string.Empty;
        if (m_NewAtkCount > m_OldAtkCount) {
            // The row for the pending level supplies the new percentage; a type whose row is
            // missing adds no line.
            _Tech_ _AtkXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(100 + m_NewAtkCount));
            if (_AtkXml != null) {
                m_NewAtk = Math.Round(Double.Parse(_AtkXml.pEffect, CultureInfo.InvariantCulture) * 100, 1);
                _strMessage += _STRINGDATA_.GetString(4102u) + ":" + m_OriginAtk + "%" + "->" + m_NewAtk + "%" + "\n";
            }
        }

        if (m_NewDefCount > m_OldDefCount) {
            _Tech_ _DefXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(200 + m_NewDefCount));
            if (_DefXml != null) {
                m_NewDef = Math.Round(Double.Parse(_DefXml.pEffect, CultureInfo.InvariantCulture) * 100, 1);
                _strMessage += _STRINGDATA_.GetString(4103u) + ":" + m_OriginDef + "%" + "->" + m_NewDef + "%" + "\n";
            }
        }

        if (m_NewMoneyCount > m_OldMoneyCount) {
            _Tech_ _MoneyXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(300 + m_NewMoneyCount));
            if (_MoneyXml != null) {
                m_NewMoney = Math.Round(Double.Parse(_MoneyXml.pEffect, CultureInfo.InvariantCulture) * 100, 1);
                _strMessage += _STRINGDATA_.GetString(4104u) + ":" + m_OriginMoney + "%" + "->" + m_NewMoney + "%" + "\n";
            }
        }
        if (m_NewExpCount > m_OldExpCount) {
            _Tech_ _ExpXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(400 + m_NewExpCount));
            if (_ExpXml != null) {
                m_NewExp = Math.Round(Double.Parse(_ExpXml.pEffect, CultureInfo.InvariantCulture) * 100, 1);
                _strMessage += _STRINGDATA_.GetString(4105u) + ":" + m_OriginExp + "%" + "->" + m_NewExp + "%" + "\n";
            }
        }

        // With no raised levels, no dialog appears and nothing is sent; otherwise SendTechLevel
        // runs as the dialog's callback.
        if (!string.IsNullOrEmpty(_strMessage))
            CommonAskWnd.CreateCommonYesNoWnd(string.Empty, _strMessage, SendTechLevel);
    }

    /// <summary>
    /// Recomputes the changed types from the counts rather than from the message, and sends each
    /// type's target level, not the difference: saved ATK 2 with pending 4 sends one command with
    /// uLevel 4.
    /// </summary>
    private bool SendTechLevel() {
        List<TechCmd> _cmds = new List<TechCmd>();
        if (m_NewAtkCount > m_OldAtkCount) {
            TechCmd _NewAtk = new TELRELIN.Network.Protocols.GameClient.GameServer.TechCmd();
            _NewAtk.cType = (byte)_Tech_.TechType.TechType_ATK;
            _NewAtk.uLevel = m_NewAtkCount;
            _cmds.Add(_NewAtk);
        }
        if (m_NewDefCount > m_OldDefCount) {
            TechCmd _NewDef = new TELRELIN.Network.Protocols.GameClient.GameServer.TechCmd();
            _NewDef.cType = (byte)_Tech_.TechType.TechType_DEF;
            _NewDef.uLevel = m_NewDefCount;
            _cmds.Add(_NewDef);
        }
        if (m_NewMoneyCount > m_OldMoneyCount) {
            TechCmd _NewMoney = new TELRELIN.Network.Protocols.GameClient.GameServer.TechCmd();
            _NewMoney.cType = (byte)_Tech_.TechType.TechType_MONEY;
            _NewMoney.uLevel = m_NewMoneyCount;
            _cmds.Add(_NewMoney);
        }
        if (m_NewExpCount > m_OldExpCount) {
            TechCmd _NewExp = new TELRELIN.Network.Protocols.GameClient.GameServer.TechCmd();
            _NewExp.cType = (byte)_Tech_.TechType.TechType_EXP;
            _NewExp.uLevel = m_NewExpCount;
            _cmds.Add(_NewExp);
        }

        // A single packet carries every command; it returns false and sends nothing when no level
        // was raised.
        if (_cmds.Count > 0) {
            C2M_TechLevelUp _PLAYER = new C2M_TechLevelUp();
            _PLAYER.aTechCmdS = _cmds.ToArray();
            MainScreenControll.g_Instance.PostPacket(_PLAYER);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The dialog text here is a fixed literal rather than a string-table entry.
    /// </summary>
    public void OnSendTechReset(GameObject go) {
        CommonAskWnd.CreateCommonYesNoWnd(string.Empty, "Reset", SendTechReset);
    }

    private bool SendTechReset() {
        // The reset request is posted only when the player has at least one saved tech entry.
        if (GData.PlayerParams.m_TechDataS.Count() > 0) {
            C2M_TechReset _PLAYER = new C2M_TechReset();
            MainScreenControll.g_Instance.PostPacket(_PLAYER);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Raises one type's pending level by one and takes one point from the pool; for example,
    /// pending ATK 2 looks up row 103 and, if it exists, becomes 3.
    /// </summary>
    private void ReviewAddPoint(_Tech_.TechType techType) {
        // The pool is unsigned, so this stops at zero.
        if (m_TotalPoints <= 0)
            return;
        if (techType == _Tech_.TechType.TechType_ATK) {
            _Tech_ _AtkXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(100 + m_NewAtkCount + 1));
            // Nothing changes when the table has no row for the next level.
            if (_AtkXml == null)
                return;
            // Green marks a level that is pending but not yet sent.
            m_NewAtkCount += 1;
            m_AtkPoint.text = m_NewAtkCount.ToString();
            m_AtkDetail.text = _AtkXml.pComment;
            m_AtkPoint.color = Color.green;
            m_AtkDetail.color = Color.green;
        }
        else if (techType == _Tech_.TechType.TechType_DEF) {
            _Tech_ _DefXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(200 + m_NewDefCount + 1));
            if (_DefXml == null)
                return;
            m_NewDefCount += 1;
            m_DefPoint.text = m_NewDefCount.ToString();
            m_DefDetail.text = _DefXml.pComment;
            m_DefPoint.color = Color.green;
            m_DefDetail.color = Color.green;
        }
        else if (techType == _Tech_.TechType.TechType_MONEY) {
            _Tech_ _MoneyXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(300 + m_NewMoneyCount + 1));
            if (_MoneyXml == null)
                return;
            m_NewMoneyCount += 1;
            m_MoneyPoint.text = m_NewMoneyCount.ToString();
            m_MoneyDetail.text = _MoneyXml.pComment;
            m_MoneyPoint.color = Color.green;
            m_MoneyDetail.color = Color.green;
        }
        else if (techType == _Tech_.TechType.TechType_EXP) {
            _Tech_ _ExpXml = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(400 + m_NewExpCount + 1));
            if (_ExpXml == null)
                return;
            m_NewExpCount += 1;
            m_ExpPoint.text = m_NewExpCount.ToString();
            m_ExpDetail.text = _ExpXml.pComment;
            m_ExpPoint.color = Color.green;
            m_ExpDetail.color = Color.green;
        }
        // Every accepted increase removes exactly one point, keeping the pool equal to the total
        // minus saved and pending levels.
        m_TotalPoints -= 1;

        m_PointValues.text = _STRINGDATA_.GetString(4101u) + ":" + m_TotalPoints;   
    }

    /// <summary>
    /// Undoes one pending point for a type and returns it to the pool; saved levels cannot be
    /// lowered here.
    /// </summary>
    private void ReviewLessPoint(_Tech_.TechType techType) {
        if (m_NowGoldChainXml == null)
            return;
        // When the pool already holds the full GOLD total, there are no pending points to take
        // back.
        if (m_TotalPoints >= m_NowGoldChainXml.uTotalPoint)
            return;
        if (techType == _Tech_.TechType.TechType_ATK) {
            // The floor is the saved level read again from player data, or 0 when the type has
            // none.
            DB_TECH_DATA _TechData = GData.PlayerParams.m_TechDataS.Values.ToList().Find(r => r.uTechID == (uint)_Tech_.TechType.TechType_ATK);
            uint _techLevel = 0;
            if (_TechData != null)
                _techLevel = Convert.ToUInt32(_TechData.cLevel);
            // This check is what protects saved levels: with saved 2 and pending 2 the button does
            // nothing.
            if (m_NewAtkCount <= _techLevel)
                return;

            m_NewAtkCount -= 1;
            m_AtkPoint.text = m_NewAtkCount.ToString();

            // The detail shows the row for the lowered level, or is emptied at level 0, where no
            // row is looked up.
            if (m_NewAtkCount > 0)
                m_AtkDetail.text = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(100 + m_NewAtkCount)).pComment;
            else
                m_AtkDetail.text = string.Empty;

            // The highlight stays green while the count is above the saved level and returns to
            // white once it matches; saved 2 with pending 3 drops to 2 in white.
            m_AtkPoint.color = m_NewAtkCount > _techLevel ? Color.green : Color.white;
            m_AtkDetail.color = m_NewAtkCount > _techLevel ? Color.green : Color.white;
        }
        else if (techType == _Tech_.TechType.TechType_DEF) {
            DB_TECH_DATA _TechData = GData.PlayerParams.m_TechDataS.Values.ToList().Find(r => r.uTechID == (uint)_Tech_.TechType.TechType_DEF);
            uint _techLevel = 0;
            if (_TechData != null)
                _techLevel = Convert.ToUInt32(_TechData.cLevel);
            if (m_NewDefCount <= _techLevel)
                return;

            m_NewDefCount -= 1;
            m_DefPoint.text = m_NewDefCount.ToString();

             if (m_NewDefCount > 0)
                m_DefDetail.text = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(200 + m_NewDefCount)).pComment;
            else
                m_DefDetail.text = string.Empty;

            m_DefPoint.color = m_NewDefCount > _techLevel ? Color.green : Color.white;
            m_DefDetail.color = m_NewDefCount > _techLevel ? Color.green : Color.white;
        }
        else if (techType == _Tech_.TechType.TechType_MONEY) {
            DB_TECH_DATA _TechData = GData.PlayerParams.m_TechDataS.Values.ToList().Find(r => r.uTechID == (uint)_Tech_.TechType.TechType_MONEY);
            uint _techLevel = 0;
            if (_TechData != null)
                _techLevel = Convert.ToUInt32(_TechData.cLevel);
            if (m_NewMoneyCount <= _techLevel)
                return;

            m_NewMoneyCount -= 1;
            m_MoneyPoint.text = m_NewMoneyCount.ToString();

             if (m_NewMoneyCount > 0)
                m_MoneyDetail.text = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(300 + m_NewMoneyCount)).pComment;
            else
                m_MoneyDetail.text = string.Empty;

            m_MoneyPoint.color = m_NewMoneyCount > _techLevel ? Color.green : Color.white;
            m_MoneyDetail.color = m_NewMoneyCount > _techLevel ? Color.green : Color.white;
        }
        else if (techType == _Tech_.TechType.TechType_EXP) {
            DB_TECH_DATA _TechData = GData.PlayerParams.m_TechDataS.Values.ToList().Find(r => r.uTechID == (uint)_Tech_.TechType.TechType_EXP);
            uint _techLevel = 0;
            if (_TechData != null)
                _techLevel = Convert.ToUInt32(_TechData.cLevel);
            if (m_NewExpCount <= _techLevel)
                return;

            m_NewExpCount -= 1;
            m_ExpPoint.text = m_NewExpCount.ToString();

            if (m_NewExpCount > 0)
                m_ExpDetail.text = _GAMEDATA_<uint, _Tech_>.GetData(Convert.ToUInt32(400 + m_NewExpCount)).pComment;
            else
                m_ExpDetail.text = string.Empty;

            m_ExpPoint.color = m_NewExpCount > _techLevel ? Color.green : Color.white;
            m_ExpDetail.color = m_NewExpCount > _techLevel ? Color.green : Color.white;
        }
        // Each accepted decrease returns exactly one point, mirroring ReviewAddPoint.
        m_TotalPoints += 1;

        m_PointValues.text = _STRINGDATA_.GetString(4101u) + ":" + m_TotalPoints;  
    }

}
