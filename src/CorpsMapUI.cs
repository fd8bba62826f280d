/*
 * Shows the corps header on the map: tickets held, members left to fight out of total members, and
 * battle score gained out of total, plus timer, score and battle-info sections that appear only
 * during a corps battle. Awake hides the battle sections, subscribes to corps system events and
 * refreshes everything. Member, base and battle events update their labels, while membership
 * events leave the scene when the player has no corps. Start acts on a pending camp focus by
 * simulating a button click. The class also formats elapsed-time strings for battle records and
 * toggles the battle-info button sprite.
 */
using System;
using UnityEngine;
using CProto;
using Assets.Core.Helper;
///兵团地图主界面UI
public class CorpsMapUI : MonoBehaviour {

    //UI Components
    public UILabel corpsResLabel, corpsMemLabel, corpsScoreLabel;
    public UISprite battleInfoSprite;
    public GameObject chatUI;
    public GameObject infoBtn;
    public GameObject timeContainer;
    public GameObject scoreContainer;
    public CorpsBattleInfo corpsBattleInfo;

    public GameObject chatBtn;

    public static CorpsMapUI Instance;

    void Awake()
    {
        // The battle sections stay hidden until RefreshMapUI, at the end of Awake, applies the
        // real battle state.
        BattleStart(false);
        // The field must be set before the subscriptions and RefreshMapUI use it; OnDestroy
        // unsubscribes through the same reference.
        corpsSystem = GameLayer.CorpsSystem;
        Instance = this;
        corpsSystem.corpsBaseChangeEvent += RefreshCorpsBaseInfo;
        corpsSystem.corpsMemberChangeEvent+= RefreshCorpsMemberInfo;
        corpsSystem.corpsBelongChangeEvent+= CorpsEvent;
        corpsSystem.corpsAllChangeEvent += CorpsEvent;
        corpsSystem.corpsBattleChangeEvent += RefreshMapUI;//就是兵团state

        RefreshMapUI();
    }


    private int _totalScore;
    private int _gotScore;
    private ICorpsSystem corpsSystem;

    // Use this for initialization
    void Start () {
        // The focus is cleared only when its condition holds, so a request made without a corps or
        // outside a battle stays pending.
        CampFocusType focus = GameLayer.CampSystem.focus;
        switch (focus)
        {
            case CampFocusType.Chat:
			{
                if (GameLayer.CorpsSystem.obtainCorps)
                {
                    // Sending OnClick to the button runs its click handler as though the player
                    // had tapped it; DontRequireReceiver stops Unity raising an error if no
                    // component receives the message.
                    chatBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				    GameLayer.CampSystem.focus = CampFocusType.None;
                }
				break;
			}
            case CampFocusType.CorpsBattleRecord:
			{
                if (GameLayer.CorpsSystem.corpsBattleStart)
                {
                    infoBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				    GameLayer.CampSystem.focus = CampFocusType.None;
                }
				break;
			}
            default:
                break;
        }
	}

    /// <summary>
    /// Adds m_nScore for every enemy of every battle point. For example, one point with enemies
    /// worth 10 and 20 and another with one worth 5 gives 35. Outside a battle both counters reset,
    /// so the label reads 0/0.
    /// </summary>
    void CalculateTotalScore()
    {
        if (corpsSystem.corpsBattleStart)
        {
            _totalScore = 0;
            foreach (var pointData in corpsSystem.currentCorps.corpsBattlePointList)
            {
                foreach (var enemyData in pointData.m_szEnemyInfo)
                {
                    _totalScore += enemyData.m_nScore;
                }
            }
        }
        else
        {
            _totalScore = 0;
            _gotScore = 0;
        }
    }

    /// <summary>
    /// Gained score is the sum of each point's m_nCorpsScore. The denominator is whatever
    /// CalculateTotalScore last stored, so a base-change event alone does not recompute the total.
    /// </summary>
    void RefreshCorpsBaseInfo()
    {
         if (corpsSystem.corpsBattleStart)
         {
             _gotScore = 0;
             foreach (var pointData in corpsSystem.currentCorps.corpsBattlePointList)
             {
                 _gotScore += pointData.m_nCorpsScore;
             }
         }
         else
         {
             _gotScore = 0;
         }

        corpsScoreLabel.text = _gotScore + "/" + _totalScore;


          corpsResLabel.text = corpsSystem.currentCorps.corpsTickers.ToString();
    }
    void RefreshCorpsMemberInfo()
    {
        corpsMemLabel.text = corpsSystem.currentCorps.memberFightLeft + "/" + corpsSystem.currentCorps.memCnt;
    }

    private int _overcomePointCnt;
    public int overcomePointCnt { get { return _overcomePointCnt; } }

    /// <summary>
    /// The total is calculated first so that the score label written by RefreshCorpsBaseInfo shows
    /// the current denominator.
    /// </summary>
    public void RefreshMapUI()
    {
        CalculateTotalScore();

        BattleStart(corpsSystem.corpsBattleStart);

        RefreshCorpsBaseInfo();
        RefreshCorpsMemberInfo();
    }


    /// <summary>
    /// Opens chat. If the battle-info panel is expanded, shown by the "btn_next_level" sprite, it
    /// also clicks the info button and flips the sprite back through OnBattleInfo.
    /// </summary>
    public void OnCorpsChat()
    {
        chatUI.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
        if(battleInfoSprite.spriteName=="btn_next_level")
        {
             infoBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
             OnBattleInfo();
        }
    }

   /// <summary>
   /// Time elapsed since forTime, where now is local time shifted by the server offset and forTime
   /// is converted by the helper. Output has at most two units: days plus one smaller unit, hours
   /// plus minutes or seconds, or minutes plus seconds. Beyond 30 days only the month text appears.
   /// For example, 1 d 0 h 5 m gives "1"+day+"5"+minute, and 2 h 0 m 30 s gives
   /// "2"+hour+"30"+second.
   /// </summary>
   public static string GetDurationTime(uint forTime)
   {
       TimeSpan timeSpan;
       DateTime now = DateTime.Now;
       timeSpan = now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds) - DRAVEVANHelper.GetTimeByTimeZone(forTime);


       string result = string.Empty;
       if (timeSpan.Days > 0)
       {
           if (timeSpan.Days > 30)
           {
               result += Localization.Get("corps_battlerecord_timeunitmonth");
           }
           else
           {
               result += timeSpan.Days + Localization.Get("corps_battlerecord_timeunitday");
               if (timeSpan.Hours > 0)
               {
                   result += timeSpan.Hours + Localization.Get("corps_battlerecord_timeunithour");
               }
               else if (timeSpan.Minutes > 0)
               {
                   result += timeSpan.Minutes + Localization.Get("corps_battlerecord_timeunitminute");
               }
               else
               {
                   result += timeSpan.Seconds + Localization.Get("corps_battlerecord_timeunitsecond");
               }
           }
       }
       else
       {
           if (timeSpan.Hours > 0)
           {
               result += timeSpan.Hours + Localization.Get("corps_battlerecord_timeunithour");
               if (timeSpan.Minutes > 0)
               {
                   result += timeSpan.Minutes + Localization.Get("corps_battlerecord_timeunitminute");
               }
               else
               {
                   result += timeSpan.Seconds + Localization.Get("corps_battlerecord_timeunitsecond");
               }
           }
           else
           {
               if (timeSpan.Minutes > 0)
               {
                   result += timeSpan.Minutes + Localization.Get("corps_battlerecord_timeunitminute");
                   if (timeSpan.Seconds > 0)
                   {
                       result += timeSpan.Seconds + Localization.Get("corps_battlerecord_timeunitsecond");
                   }

               }
               else
               {
                   result += timeSpan.Seconds + Localization.Get("corps_battlerecord_timeunitsecond");
               }
           }
       }


       return result;
   }

    /// <summary>
    /// Switches between the info icon and an arrow sprite rotated 180° and moved 3 units left, then
    /// hides the highlight of any selected record cell. The 0.84 scale is applied in both states.
    /// </summary>
    public void OnBattleInfo()
    {
        if (battleInfoSprite.spriteName == "icon_mer_info")
        {
            battleInfoSprite.spriteName = "btn_next_level";

            battleInfoSprite.MakePixelPerfect();
            battleInfoSprite.transform.localPosition = Vector3.left* 3;
           battleInfoSprite.transform.localRotation=Quaternion.Euler(Vector3.forward*180);
            
        }else
        {
            battleInfoSprite.spriteName = "icon_mer_info";
            battleInfoSprite.MakePixelPerfect();
         
            battleInfoSprite.transform.localRotation = Quaternion.identity;
            
            battleInfoSprite.transform.localPosition = Vector3.zero;
        }
        if (CorpsBattleRecordCell.SelectCell != null)
            CorpsBattleRecordCell.SelectCell.highlightGameobject.SetActive(false);
        battleInfoSprite.transform.localScale = Vector3.one*0.84f;
    }

    /// <summary>
    /// Setting focus to Guild makes the camp scene open on the guild view.
    /// </summary>
    public void OnClose()
    {
        GameLayer.CampSystem.focus = CampFocusType.Guild;
        SceneLoading.inst.LoadScene("CampScene", true);
    }

    /// <summary>
    /// Handles both membership and full-refresh events; it returns to camp once the player no
    /// longer belongs to a corps.
    /// </summary>
    void CorpsEvent()
    {
        if (!GameLayer.CorpsSystem.obtainCorps)
            OnClose();
    }

	/// <summary>
	/// Removes each of the five handlers that Awake registered.
	/// </summary>
	void OnDestroy()
	{
		Instance = null;
        corpsSystem.corpsBaseChangeEvent -= RefreshCorpsBaseInfo;
        corpsSystem.corpsMemberChangeEvent -= RefreshCorpsMemberInfo;
        corpsSystem.corpsBelongChangeEvent -= CorpsEvent;
        corpsSystem.corpsBattleChangeEvent -= RefreshMapUI;
        corpsSystem.corpsAllChangeEvent -= CorpsEvent;
	}

    /// <summary>
    /// One flag controls the timer, score and battle-info sections together; the default hides
    /// them.
    /// </summary>
    public void BattleStart(bool start = false)
    {
        timeContainer.SetActive(start); scoreContainer.SetActive(start);
        corpsBattleInfo.gameObject.SetActive(start);
        
    }

    /// <summary>
    /// Each OnCorps* tip handler shows a localized tip anchored at the world position of its
    /// matching label.
    /// </summary>
    public void OnCorpsRes()
    {
        string message = Localization.Get("corps_ticket_tip");
        CorpsBattleTip.ShowBattleTip(message, corpsResLabel.transform.position);

    }

    public void OnCorpsMember()
    {
        string message = Localization.Get("corps_member_tip");
        CorpsBattleTip.ShowBattleTip(message, corpsMemLabel.transform.position);

    }

    public void OnCorpsScore()
    {
        string message = Localization.Get("corps_score_tip");
        CorpsBattleTip.ShowBattleTip(message, corpsScoreLabel.transform.position);

    }

    public void OnCorpsTime()
    {
        string message = Localization.Get("corps_time_tip");
        CorpsBattleTip.ShowBattleTip(message, corpsBattleInfo.battleTimeLabel.transform.position);
    }
}
