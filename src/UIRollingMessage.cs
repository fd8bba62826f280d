/*
 * Scrolls notice text across a label. RefreshMsg, registered with the rolling-message system in
 * Start, restarts one coroutine per notice. Each coroutine puts its notice into a queue on every
 * interval while the notice is inside its time window. Update takes one queued notice at a time,
 * scrolls it left at speed, and fetches the next once it has passed off the left side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CProto;
using System;
using Assets.Core.Helper;

//公告滚动界面

public class UIRollingMessage : MonoBehaviour
{
    private UILabel _messageLabel;
    public bool test;
    public float speed;
    private SysNoticeData[] _currentMessage;
    private bool _isShowingAMessage;

    enum MsgCheckReturn
    {
        OutOfDate,//已过期
        NotYet,  //未开始
        Success //可以显示
    }

    /// <summary>
    /// Entries are queued, not merged, so a notice can wait in the queue more than once if it
    /// repeats faster than messages scroll past.
    /// </summary>
    Queue<SysNoticeData> _showingMesageQueue = new Queue<SysNoticeData>();
    private List<System.Collections.IEnumerator> _runningProcs = new List<System.Collections.IEnumerator>();
    void Start()
    {
        _messageLabel = GetComponent<UILabel>();
        GameLayer.RollingMessage.SetUIHandler(RefreshMsg);
    }

    MsgCheckReturn CheckMsgData(SysNoticeData data, DateTime startTime, DateTime endTime)
    {
        DateTime now = DateTime.Now;
        // Success needs startTime <= now < endTime and non-empty content. Before the start the
        // result is NotYet, and anything else, including empty content, counts as OutOfDate and
        // ends the coroutine.
        if (now >= startTime && now < endTime && data.m_cContent.Length > 0)
            return MsgCheckReturn.Success;
        if (now <= startTime && now < endTime && data.m_cContent.Length > 0)
            return MsgCheckReturn.NotYet;//如果还没有开始，就等待
        return MsgCheckReturn.OutOfDate;//其他情况就是消息已经过期
    }

    void InqueueMessage(SysNoticeData data)
    {
        _showingMesageQueue.Enqueue(data);
    }

    IEnumerator MessageProc(SysNoticeData data, DateTime startTime, DateTime endTime)
    {
        while (true)
        {
            var ret = CheckMsgData(data, startTime, endTime);
            if (ret == MsgCheckReturn.OutOfDate)
                break;
            else if (ret == MsgCheckReturn.NotYet)
            {
                // A notice that has not started yet is rechecked every 10 seconds.
                yield return new WaitForSeconds(10f);
                continue;
            }
            InqueueMessage(data);
            // Intervals below 2 seconds are raised to 2; for example, an interval of 1 still waits
            // 2 seconds.
            float waitTime = Mathf.Max(data.m_nInterval, 2);
            yield return new WaitForSeconds(waitTime);
        }
    }

    void RefreshMsg(SysNoticeData[] data)
    {
        _currentMessage = data;
        // Stops every coroutine on this component, including a running test notice, and drops
        // queued messages before restarting.
        StopAllCoroutines();
        _runningProcs.Clear();
        _showingMesageQueue.Clear();
        foreach (var d in data)
        {
            // Begin and end times are offsets in seconds from the moment the data arrives.
            var runner = MessageProc(d, DateTime.Now.AddSeconds(d.m_uBeginTime), DateTime.Now.AddSeconds(d.m_uEndTime));
            _runningProcs.Add(runner);
            StartCoroutine(runner);
        }
    }

    void ShowMessage(string str)
    {
        _messageLabel.enabled = true;
        _messageLabel.text = str;
    }

    //显示队列中的下一个文本
    void NextMessage()
    {
        _isShowingAMessage = false;
        _messageLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    void Update()
    {
        if (test)
        {
            // Test path: runs once and shows this literal text as a notice for 20 seconds.
            var call = @"MessageProc(d, System.DateTime.Now.AddSeconds((double)d.m_uBeginTime), System.DateTime.Now.AddSeconds((double)d.m_uEndTime));";

            SysNoticeData sd = new SysNoticeData();
            sd.m_cContent = DRAVEVANHelper.ConvertToBytes(call);
            sd.m_nInterval = 1;
            StartCoroutine(MessageProc(sd, DateTime.Now, DateTime.Now.AddSeconds(20)));
            test = false;
        }
        if (!_isShowingAMessage)
        {
            if (_showingMesageQueue.Count > 0)
            {
                var last = _showingMesageQueue.Dequeue();
                if (last != null)
                {
                    string msg = DRAVEVANHelper.ConvertToString(last.m_cContent);
                    ShowMessage(msg);
                    _isShowingAMessage = true;
                }
            }
            else
                _messageLabel.enabled = false;
        }
        else
        {
            _messageLabel.transform.Translate(new Vector3(-speed * Time.deltaTime, 0));
            // The label counts as gone once its x passes minus its width plus 400; for example,
            // -900 for a label 500 wide.
            if (_messageLabel.transform.localPosition.x <= -(_messageLabel.width+400))
            {
                NextMessage();
            }
        }
    }
}
