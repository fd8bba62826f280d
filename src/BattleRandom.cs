/*
 * Provides two seeded random streams for battles, a main one (value, Range) and a common one
 * seeded with seed - 100, and counts the draws on each. Start must run first; until then every
 * accessor returns zero without counting. Start also resets both counters and picks a numbered
 * text file path under persistentDataPath. End closes any open writer.
 */
using System;
using UnityEngine;

public static class BattleRandom
{
    private static System.Random _internal;
    private static System.Random _commonRandom;
    private static System.IO.StreamWriter _streamWriter;
    private static string _path;

    public static int randomTimes { get; private set; }

    public static int commonRandomTimes { get; private set; }

    public static float value
    {
        get
        {
            if (_internal == null) return 0.0f;

            var val = _internal.NextDouble();

            LogRandomSeed("value:" + (float)val);

            randomTimes++;
            return (float)val;
        }
    }

    public static float Range(float min, float max)
    {
        if (_internal == null) return 0.0f;

        // This maps the draw onto [min, max); for example, min 2, max 4 and a draw of 0.25 give
        // 2.5.
        var val = min + (float)_internal.NextDouble() * (max - min);

        LogRandomSeed("rangefloat:" + val);

        randomTimes++;

        return val;
    }

    public static int Range(int min, int max)
    {
        if (_internal == null) return 0;

        // Next excludes max, so Range(0, 3) returns 0, 1 or 2, and it throws when min is greater
        // than max.
        var val = _internal.Next(min, max);

        LogRandomSeed("rangeint = " + val);

        randomTimes++;

        return val;
    }

    private static int fileName = 1;
#pragma warning disable 0414
    private static int randomIndex = 1;
#pragma warning restore 0414

    static void LogRandomSeed(string log)
    {
    }

    public static void Start(int seed)
    {
        _internal = new System.Random(seed);
        // A separate instance means that drawing from the common stream never shifts the main
        // stream's sequence.
        _commonRandom = new System.Random(seed - 100);
        randomIndex = 1;
        // fileName grows on each Start, so successive battles get 1.txt, 2.txt and so on.
        _path = Application.persistentDataPath + "/" + fileName++ + ".txt";
        _streamWriter = null;

        LogRandomSeed("seed = " + seed);
        randomTimes = 0;
        commonRandomTimes = 0;
    }

    public static void End()
    {
        if (_streamWriter != null)
        {
            _streamWriter.Close();
            _streamWriter = null;
        }
    }

    #region CommonRandom

	public static float CommonValue
	{
		get
		{
			if (_commonRandom == null) return 0.0f;

			var val = _commonRandom.NextDouble();

			commonRandomTimes++;

			return (float) val;
		}
	}

	public static float CommonRange(float min, float max)
	{
		if (_commonRandom == null) return 0.0f;

		var val = min + (float) _commonRandom.NextDouble() * (max - min);

		commonRandomTimes++;

		return val;
	}

	public static int CommonRange(int min, int max)
	{
		if (_commonRandom == null) return 0;

		int val = _commonRandom.Next(min, max);

		commonRandomTimes++;

		return val;
	}
	#endregion
}
