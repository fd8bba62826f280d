/*
 * IconCell that shows either a mercenary, a monster or a base mercenary template. Each public
 * Reset first unsubscribes from the previous MercenaryData level-up event, records the current
 * source in Data or MonData, and then calls the shared Reset(string, ...) to set the sprites. Only
 * mercenary data is subscribed to. On level-up, OnLevelUp plays a short particle effect over the
 * cell. IsMercenary is true whenever MonData is null, so base templates are drawn the same way as
 * mercenaries.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core;
using Assets.Core.Helper;

public class HeroCell : IconCell
{
    const int _monHonorSpriteNoOffset = 20;

    public UISprite JobSprite;
    public UISprite RaceSprite;
    public UISprite MerQualitySprite;
    public UISprite SelectTag;

    public MercenaryData Data { get; private set; }
    public Assets.GameLogic.Data.MonsterData MonData{get;private set;}

    /// <summary>
    /// This is also true for the base-data overload and for a null mercenary.
    /// </summary>
    bool IsMercenary{get{return MonData==null;}}

    public bool selected
    {
        get { return SelectTag.enabled; }
        set { this.SelectTag.enabled = value; }
    }

    public void Reset(MercenaryData data)
    {
        BreakEvent();
        Data = data;
        // Subscribing comes after assigning Data, so the handler is attached to the new data's
        // event.
        ConcatEvent();
        MonData=null;
     
        if (Data == null)
        {
            if (shown)
            {
                Show(false);
            }
            
        }
        else
        {
            if (!shown)
            {
                Show(true);
            }
            
            // Honor fills the honor slot, but QualitySprite later uses Data.honorIcon because Data
            // is set.
            Reset(Data.headIcon, Data.Level, Data.Job, Data.Race, Data.Honor, Data.Quality);
        }
    }

    //存储怪物信息
    public void Reset(Assets.GameLogic.Data.MonsterData monsterData)
    {
        BreakEvent();
        Data = null;
        MonData=monsterData;            
        if(MonData==null)
        {
            if(shown)
                Show(false);           
        }

        else
        {
            if (!shown)
                Show(true);
            // Quality is passed in the honor slot and 0 as quality. Both are ignored below,
            // because MonData is set and supplies MonData.honor and MonData.quality.
            Reset(MonData.headIcon, MonData.level, MonData.job, MonData.race, MonData.quality, 0);
        }
    }
    public void Reset(Assets.GameLogic.Data.MercenaryBaseData baseData)
    {
        BreakEvent();
        Data = null;
        MonData = null;
        // Level is fixed at 1 and honor at 0. Show is not called, so visibility stays as it was.
        Reset(baseData.headIcon,1,baseData.job,baseData.race,0,baseData.quality);
    }


    public void Reset(string headIcon, int level, int job, int race, int honor, int quality)
    {
        // Mercenary heads come from the atlas sprite. Monster heads are loaded as a 2D sprite from
        // the IconMonster resource folder.
        if (IsMercenary)
        {
            IconSprite.spriteName = headIcon;

        }
        else
        {
            
            if (MonsterIconSprite != null)
                MonsterIconSprite.sprite2D = ResourceMgr.Load<Sprite>("Images/IconMonster/" + headIcon);
        }
         

        IconSprite.enabled = IsMercenary;
        if (MonsterIconSprite != null)
            MonsterIconSprite.enabled = !IsMercenary;

        if (CountLabel)
        {
            CountLabel.text = level.ToString();
        }
        if (JobSprite)
        {
            JobSprite.spriteName = DRAVEVANHelper.GetJobIconName(job);
            JobSprite.MakePixelPerfect();
            JobSprite.transform.localScale = Vector3.one * 0.6f;
        }
        if (RaceSprite)
        {
            RaceSprite.spriteName = DRAVEVANHelper.GetRaceIconName(race);
        }
        if (QualitySprite)
        {
            // Priority order is mercenary data, then monster data, then the honor argument.
            if (Data != null)
            {
                QualitySprite.spriteName = Data.honorIcon;

            }
            else if (MonData != null)
            {
                QualitySprite.spriteName = Assets.Core.Helper.DRAVEVANHelper.GetHonorIconName(MonData.honor);
            }
            else
            {
                QualitySprite.spriteName = DRAVEVANHelper.GetHonorIconName(honor);
            }
        }
        if (MerQualitySprite)
        {
            MerQualitySprite.spriteName = DRAVEVANHelper.GetMercenaryQualityIconName(Data != null ? Data.Quality : MonData != null ? MonData.quality : quality);
        }

        // Every reset clears the selection tag and hides the background and highlight.
        selected = false;

        if (BGSprite != null)
        {
            BGSprite.enabled = false;
        }

        HLightSprite.enabled = false;


        // Refits the collider to the widgets as they are now.
        NGUITools.UpdateWidgetCollider(gameObject);
    }
    
    void OnLevelUp(int baseID,int preLevel)
    {
        // The bool cast checks that this Unity object has not been destroyed.
        if ((bool)this && this.enabled)//该组件当前处于启动状态
        {

           
            GameObject prefab = ResourceMgr.Load<GameObject>("Prefabs/Effect/kuangshengji");
            GameObject go = Instantiate(prefab) as GameObject;
            go.transform.parent = transform;
            DRAVEVANHelper.SetLayer(go, this.gameObject.layer);
            go.transform.localPosition = new Vector3(-2, 5, 0);
            go.GetComponent<ParticleSystem>().startSize = 0.24f;
            // The effect removes itself after one second.
            Destroy(go, 1);
        }
    }

    void OnDestroy()
    {
        // Unsubscribing stops the data from keeping a reference to this destroyed cell.
        BreakEvent();
    }

    void BreakEvent()
    {
        if (Data != null)
        {
            Data.onLevelUpEvent -= OnLevelUp;
        }
      
    }

    void ConcatEvent()
    {
        if (Data != null)
        {
            Data.onLevelUpEvent += OnLevelUp;
        }
        
    }
}
