/*
 * A UI handler receives SysNoticeData arrays; Request takes no arguments.
 */
using System;
public interface IRollMessage {

    void SetUIHandler(Action<CProto.SysNoticeData[]> action);

    void Request();
}
