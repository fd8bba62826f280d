/*
 * Animates a row of fight head portraits showing the upcoming action order in battle. The heads'
 * tweeners sit in a queue in display order; a step of n moves every head, then rotates the queue n
 * places so the departed heads come back in at the end. After a move each head is given the actor
 * now at its slot along with how many times that actor already appears earlier in the list. The
 * first-battle show skips all of this.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BattleSceneActionBar : MonoBehaviour {
    public const int ListCount = 7;
    private List<ActionBarActor> _actionBarActorList;
	
	public List<FightHead> fightHeads=new List<FightHead>();
    /// <summary>
    /// Order matches the on-screen slots; QueueStep rotates it so index 0 is always the leftmost
    /// head.
    /// </summary>
    public Queue<CharacterActionTweener> tweenerQueue = new Queue<CharacterActionTweener>();

    public GameObject _indicator;
    public Vector3 _rightPosition = new Vector3(305, 0, 0);
    public float duration= 0.5f;

    public float _flyDist = 50;

    public float _moveDist = 61;
    public int _moveExtension = 9;

    void Awake()
    {
        foreach(var fightHead in fightHeads)
        {
            tweenerQueue.Enqueue(fightHead.GetComponent<CharacterActionTweener>());
        }
    }

    /// <summary>
    /// Stores the action list and redraws without animating; with step 0 both calls only refresh
    /// the heads.
    /// </summary>
    public void Reset(List<ActionBarActor> actionList)
    {
        if(BattleController.Instance.isFirstBattleShow) {
            return;
        }
        _actionBarActorList = actionList;
        RefreshSprite(0);
        Move(0);
    }



    public void RefreshSprite(int step = 1)
    {
        if(BattleController.Instance.isFirstBattleShow) {
            return;
        }
        Move(step);
    }



    /// <summary>
    /// For step 1, the head at index 0 moves by -1, the head at index 1 gets the special move with
    /// _moveExtension, and every later head moves by 1.
    /// </summary>
    private void Move(int step)
    {
        if(step == 0) {
            RefreshActorSprite();
            return;
        }
        int i=0;
        foreach(var tweener in tweenerQueue) {
            if(i == step) {
                tweener.Move(step, _rightPosition, _flyDist, _moveDist, i + 1, _moveExtension);
            } else {
                int move = i < step ? i - step : step;
                tweener.Move (move, _rightPosition, _flyDist, _moveDist, i + 1);
            }
            ++i;
        }
		
        // Rotation happens after the tweens start, so the heads that moved out end up at the back
        // of the queue.
        QueueStep(step);

        RefreshActorSprite();
    }



    [ContextMenu("move")]
	public void Move()
	{
        int i = 0;
        const int move = 1;
		foreach(var tweener in tweenerQueue)
		{
            if(i == move) {
                tweener.Move(move, _rightPosition, _flyDist, _moveDist, i + 1, _moveExtension);
            } else {
                int step = i < move ? 0- (1+ i) : move;
                tweener.Move(step, _rightPosition, _flyDist, _moveDist, i + 1);
            }
			++ i;
		}
		
        QueueStep(move);
	}



	private void QueueStep(int step)
	{
		for(int i=0;i<step;++i)
		{
			var tweener =tweenerQueue.Dequeue();
			tweenerQueue.Enqueue(tweener);
		}
	}



    [ContextMenu("init")]
    void init()
    {
        var tas = GetComponentsInChildren<TweenAlpha>(true);
        foreach(var ta in tas) {
            ta.to = 0;
            ta.tweenGroup = 1;
            ta.duration = 0.5f;
            ta.delay = 0;
            ta.enabled = false;
        }
        var tps = GetComponentsInChildren<TweenPosition>(true);
        foreach(var tp in tps) {
            tp.duration =this.duration;
            tp.tweenGroup = 0;
            tp.from=tp.transform.localPosition;
            tp.to=tp.transform.localPosition;
        }
    }



    private void RefreshActorSprite()
    {
        // Indices past the actor list, or past the queue, throw inside the try; the empty catch
        // swallows this, so those heads keep their previous state.
        int max = Mathf.Max(ListCount, _actionBarActorList.Count);
        for(int i = 0; i < max; i++) {
            try {
                ActorController curActor = _actionBarActorList[i].actor;
                int queueIndex = FindQueueIndex(curActor, i);
                var head = LookupFightHeadByIdx(i);
                head.SetHead(curActor, queueIndex, i + 1);
            }
            catch {
            }
        }
    }



    public void RefreshDeadSprite(int move = 1)
    {
    }



    private FightHead LookupFightHeadByIdx(int index)
    {
        int current = 0;
        foreach(var tweener in tweenerQueue) {
            if(current == index) {
                return tweener.GetComponent<FightHead>();
            }
            current++;
        }
        return null;
    }


    /// <summary>
    /// Counts earlier entries with the same actor id and team by jumping back to each previous
    /// match. Example: for [A, B, A, C, A] and index 4, matches at 2 and then 0 give 2.
    /// </summary>
    private int FindQueueIndex(ActorController actor, int curIndex) {
        int i = 0;

        if(curIndex == 0)
            return i;

        int findezIndex = curIndex;
        while(findezIndex > 0) {
            int index = _actionBarActorList.FindLastIndex(findezIndex - 1, findezIndex, (match) => match.actor.actorID == actor.actorID && match.actor.actorTeam == actor.actorTeam);
            if(index != -1) {
                i++;
            }
            findezIndex = index;
        }
        
        return i;
    }
}
