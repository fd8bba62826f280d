/*
 * Measures elapsed wall-clock time from DateTime.Now ticks and can only be created through Start,
 * which sets both marks. Ticks are 100 ns each, so dividing by 10000 gives milliseconds:
 * 25,000,000 ticks is 2500 ms.
 */
using UnityEngine;
using System;

/// <summary>
///	简易时间统计器
/// </summary>
public class TimeProfiler
{
	private long _startTime;
	private long _lastPrintTime;
	
	private TimeProfiler()
	{
	}
	
	/// <summary>
	/// 创建并开始统计器
	/// </summary>
	public static TimeProfiler Start()
	{
		TimeProfiler profiler = new TimeProfiler();
		profiler._Start();
		return profiler;
	}
	
	/// <summary>
	/// 获取总计毫秒数
	/// </summary>
	public long millisecondsSinceStarted
    {
        get
        {
            return (System.DateTime.Now.Ticks - _startTime) / 10000;
        }
    }
	
	/// <summary>
	/// 获取上次统计毫秒数
	/// </summary>
	private long millisecondsSincLastPrint
    {
		get
        {
			long now = System.DateTime.Now.Ticks;
			long millis = now - _lastPrintTime;
			// Reading this property moves the mark, so each read measures from the previous read.
			_lastPrintTime = now;
			return millis / 10000;
		}
	}
	
	// 开始计时
	private void _Start()
	{
		_startTime = System.DateTime.Now.Ticks;
		_lastPrintTime = _startTime;
	}
	
	public void PrintTotalTime(string tag)
	{
	}
	
	public void PrintTimeSinceLastPrint(string tag)
	{
	}
}
