/*
 * Drives the arena run screen: win count, chosen mercenaries, and the score and result animations.
 * Start fills labels and hero cells, decides whether to play the score animation, then calls
 * PlayTween. The animator triggers "showscore" and "showresult"; OnScore and OnShowResult move the
 * flow onward and finally AnimationFinish claims rewards if the run is over. Input is blocked
 * while animations run and unblocked in AnimationFinish or, for a finished run, in OnScore.
 * Buttons start a battle, surrender or claim rewards, and return to camp.
 */
using Assets.Core.Helper;
using CProto;
using UnityEngine;

public class ArenaNormalUI : MonoBehaviour
{
    public float scrollFactor = 72f;

    /// <summary>
    /// Static handle used by ShowMercenaryActive; set in Awake and cleared in OnDestroy, so that
    /// call needs a live screen.
    /// </summary>
    private static ArenaNormalUI _inst;
    public UILabel winLable;
    public UILabel loseLable;
    public HeroCell[] heros;
    public UILabel winSecLabel;
    public UILabel lostSecLabel;
    public GameObject winScroll;
    public GameObject lostScroll;

    public Animator animator;

    public GameObject showArena;
    public GameObject arenaScoreWidget;
    /// <summary>
    /// Non-null only after a won battle; it tells PlayTween and OnScore to play the score
    /// animation.
    /// </summary>
    GameObject springpanel;

    void Awake()
    {
        _inst = this;
        arenaScoreWidget.SetActive(false);
    }

    void OnDestroy()
    {
        _inst = null;
    }

    // Use this for initialization
    void Start()
    {
        RoleArena roleArena = GameLayer.ArenaSystem.roleArena;
        // The score animation is chosen only when the previous scene name starts with "Battle_"
        // and the last result was a win; every other case leaves springpanel null.
        if(GameLayer.ArenaSystem.arenaResult && SceneLoading.inst.previousLoading.StartsWith("Battle_"))
        {
            winLable.text = roleArena.winNum.ToString();
            springpanel = winScroll;
        }
        else if(!GameLayer.ArenaSystem.arenaResult && SceneLoading.inst.previousLoading.StartsWith("Battle_"))
        {
            winLable.text = roleArena.winNum.ToString();
        }
        else if(GameLayer.ArenaSystem.isOver)
        {
            winLable.text = roleArena.winNum.ToString();
            springpanel = null;
        }
        else
        {
            winLable.text = roleArena.winNum.ToString();
        }

        int idx = 0;

        bool showParticle = GameLayer.ArenaSystem.showParticle;
        // Fills heros in order, so chooseMers must not hold more entries than the heros array.
        foreach (MercenaryData bean in GameLayer.ArenaSystem.roleArena.chooseMers)
        {
            HeroCell cell = heros[idx];
            cell.Reset(bean);
            cell.onCellClickEvent = (obj) =>
            {
                UIManager.ShowFrontMsgBox<MerInfoBox>("UIPrefabs/FrontUI/MerInfoBox", (merInfoBox) =>
                {
                    merInfoBox.Show((obj as HeroCell).Data);
                });
            };
            // With particles on, cells start hidden and are shown one by one through
            // ShowMercenaryActive.
            if (showParticle)
                cell.gameObject.SetActive(false);
            idx++;
        }

        if (!showParticle)
        {
            arenaScoreWidget.SetActive(true);

            // When the score animation will play, the score widget is moved to the origin.
            bool scoreNone = springpanel != null;

            if (scoreNone)
            {
                arenaScoreWidget.transform.localPosition = Vector3.zero;
            }
        }

        PlayTween();
    }

    public static void ShowMercenaryActive(int idx)
    {
        _inst.heros[idx].gameObject.SetActive(true);
        // Revealing index 5 or later also reveals the score widget that Start left hidden in
        // particle mode.
        if (idx >= 5)
            _inst.arenaScoreWidget.SetActive(true);
    }

    void PlayTween()
    {
        // A won battle blocks input and starts the score animation; a finished run with no
        // animation goes straight to reward claiming; otherwise nothing plays and input is left as
        // it was.
        if(springpanel != null)
        {
            UIManager.ShowInteractionBlock(true);
            animator.enabled = true;

            animator.SetTrigger("showscore");
        }
        else if(GameLayer.ArenaSystem.isOver)
        {
            AnimationFinish();
        }
    }

    void AnimationFinish()
    {
        // Rewards are requested only for a finished run; input is unblocked either way.
        if (GameLayer.ArenaSystem.isOver)
        {
            GameLayer.ArenaSystem.ArenaRewardQuest();
        }
        UIManager.ShowInteractionBlock(false);
    }
    public void OnBattle()
    {
        // Ignored once the run is over, so a finished run can't start another battle.
        if (!GameLayer.ArenaSystem.isOver)
        {
            GameLayer.ArenaSystem.ArenaBattleStart();
        }
    }

    public void OnReject()
    {
        // On a finished run this button claims rewards; otherwise it asks to surrender and calls
        // ArenaReject only on YES.
        if(GameLayer.ArenaSystem.isOver)
        {
            GameLayer.ArenaSystem.ArenaRewardQuest();
        }
        else
        {
            UIManager.ShowConfirmBox(Localization.Get("arena_battle_quit"), UIConfirmBox.ButtonType.YESNO,
            OnConfirmBoxResult, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_surrender"), null);
        }
        
    }

    private void OnConfirmBoxResult(UIConfirmBox.ResultID result)
    {
        if (result == UIConfirmBox.ResultID.YES)
        {
            GameLayer.ArenaSystem.ArenaReject();
        }

    }

    public void OnClose()
    {
        // Focus is set before loading so the camp scene opens on the PVP area.
        GameLayer.CampSystem.focus = CampFocusType.PVP;

        SceneLoading.inst.LoadScene("CampScene", true);
    }

    void OnScore()
    {
        // Does nothing unless Start chose the score animation.
        if (springpanel == null)
            return;

        animator.enabled = false;

        System.Action CallBack = () =>
        {
            // A finished run stops here and shows showArena with input unblocked; an unfinished
            // one goes on to the "showresult" animation, whose end reaches AnimationFinish through
            // OnShowResult.
            if (GameLayer.ArenaSystem.isOver)
            {
                showArena.SetActive(true);
                UIManager.ShowInteractionBlock(false);
            }
            else
            {
                animator.enabled = true;
                showArena.SetActive(false);
                animator.SetTrigger("showresult");
            }
            
        };
        CallBack();
    }

    void OnShowResult()
    {
        animator.enabled = false;
        AnimationFinish();
    }

    /// <summary>
    /// Starts the result animation on demand, blocking input until AnimationFinish runs.
    /// </summary>
    public void OnSettlement()
    {
        UIManager.ShowInteractionBlock(true);
        animator.enabled = true;

        showArena.SetActive(false);
        animator.SetTrigger("showresult");
    }

}
