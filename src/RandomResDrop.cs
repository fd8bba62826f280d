/*
 * Shows the camp system's resource balls as collectible items on a pool of spawn points. Awake
 * fills randomedList with free positions. ShowResBall runs on Start and on every produce event: it
 * flies away items whose ball is gone, gives unplaced balls a random free position and creates an
 * item for each ball not yet shown. A click asks the camp system to gather the ball. FlyItem then
 * returns the position to the pool and flies the icon to the matching counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Core.Helper;

public class RandomResDrop : MonoBehaviour {
    public GameObject resDropCoinPrefab;
    public GameObject resDropAPPrefab;
    public GameObject resDropCrystalPrefab;
    public List<ResBall> resBalls;
    List<RandomDropItem> ballList;
    public Transform root;

    List<Vector3> randomedList;

    void Awake() {
        var transforms = root.GetComponentsInChildren<Transform>();
        randomedList = new List<Vector3>();
        int i = 0;
        foreach(var item in transforms) {
            // GetComponentsInChildren returns root itself first, so skipping index 0 keeps only
            // the descendants' positions.
            if(i != 0) {
                randomedList.Add(item.position);
            }
            i++;
        }
    }

    void Start() {
        ballList = new List<RandomDropItem>();
        resBalls = GameLayer.CampSystem.ballList;
        GameLayer.CampSystem.onResBallProduceEvent += ShowResBall;
        ShowResBall();
    }

    void OnDrop(ResBall ball) {
        // Balls already shown, matched by id, are skipped, so repeated produce events do not
        // create duplicate items.
        if(ballList.Find(_ball => _ball.resBall.ball.m_nId == ball.ball.m_nId) != null) {
            return;
        }
        GameObject _item = null;
        if(ball.ball.m_nType == 101) {
            _item = Instantiate(resDropCoinPrefab) as GameObject;
        }
        else if(ball.ball.m_nType == 103) {
            _item = Instantiate(resDropAPPrefab) as GameObject;
        }
        else {
            _item = Instantiate(resDropCrystalPrefab) as GameObject;
        }
        NGUITools.SetLayer(_item,gameObject.layer);
        _item.name = ball.ball.m_nId.ToString();
        _item.transform.parent = transform;
        _item.transform.localScale = Vector3.one;
        var resitem = NGUITools.AddMissingComponent<RandomDropItem>(_item);
        resitem.ShowDropItem(ball);
        resitem.onClickEvent = GatherResBall;
        ballList.Add(resitem);
    }

    void GatherResBall(RandomDropItem item) {
        // If the ball has left the camp list, the item is only removed here and its position goes
        // back to the pool, with no gather request.
        if(resBalls.Find(ball => ball.ball.m_nId == item.resBall.ball.m_nId) == null) {
            randomedList.Add(item.resBall.pos);
            ballList.Remove(item);
            DestroyImmediate(item.gameObject);
            return;
        }
        GameLayer.CampSystem.ResBallGether(item.resBall.ball.m_nId, () => {
            FlyItem(item);
        });
    }

    void FlyItem(RandomDropItem item) {
        item.DisableItem();
        GameLayer.RoleSystem.notifyDelay = true;
        GameObject target;
        if(item.resBall.ball.m_nType == 101) {
            target = PlayerInfo.Inst.coinFlyTrans.gameObject;
        }
        else if(item.resBall.ball.m_nType == 103) {
            target = PlayerInfo.Inst.apFlyTrans.gameObject;
        }
        else {
            target = PlayerInfo.Inst.crystalFlyTrans.gameObject;
        }
        randomedList.Add(item.resBall.pos);
        ballList.Remove(item);
        item.gameObject.SetActive(false);

        DRAVEVANHelper.AddFly(item.gameObject,target.gameObject,item.spriteName,item.resBall.ball.m_nNum,() => {
            NGUITools.DestroyImmediate(item.gameObject);
        });
    }

    void ClearTimeoutBall() {
        // Items whose ball id is no longer in resBalls fly off as if collected, which frees their
        // positions.
        var items = ballList.FindAll(ball => resBalls.Find(b => b.ball.m_nId == ball.resBall.ball.m_nId) == null);
        if(items != null && items.Count > 0) {
            foreach(var item in items) {
                FlyItem(item);
            }
        }
    }

    void ShowResBall() {
        ClearTimeoutBall();
        foreach(var item in resBalls) {
            if(!item.initPos) {
                Vector3 randomedPosition = RandomPosition();
                item.SetBallPosition(randomedPosition);
            }
            OnDrop(item);
        }
    }

    void OnDestroy() {
        GameLayer.CampSystem.onResBallProduceEvent -= ShowResBall;
    }

    /// <summary>
    /// Takes a random position out of the pool. With an empty pool, Range(0,0) gives 0 and the
    /// index throws. The catch leaves Vector3.zero and Remove finds nothing, so the ball goes to
    /// the origin.
    /// </summary>
    Vector3 RandomPosition() {
        int i = randomedList.Count;
        int ia = UnityEngine.Random.Range(0,i);
        Vector3 a = Vector3.zero;
        try {
            a = randomedList[ia];
        }
        catch(System.Exception) {

        }

        randomedList.Remove(a);
        randomedList.TrimExcess();
        return a;
    }
}
