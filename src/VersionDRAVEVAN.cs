/*
 * Holds a four-part dotted version and compares versions part by part. Only a string with exactly
 * four dot-separated parts replaces the defaults, and any other string leaves them as they are.
 * One comparison checks the major part and then the protocol part, skipping the sdk part; the
 * other compares only build parts. A null other version compares as equal.
 */
using System;

public class VersionDRAVEVAN
{
    public string majorVer = "1";
    public string sdkVer = "0";
    public string protocolVer = "0";
    public string buildVer = "0";

    public VersionDRAVEVAN(string ver)
    {
        string[] seqs = ver.Split('.');
        if (seqs.Length == 4)
        {
            majorVer = seqs[0];
            sdkVer = seqs[1];
            protocolVer = seqs[2];
            buildVer = seqs[3];
        }
    }

    public int CompareWithoutBuildVer(VersionDRAVEVAN that)
    {
        if (that == null)
        {
            return 0;
        }
        // Major parts are compared as strings, so "10" sorts before "9".
        int result = majorVer.CompareTo(that.majorVer);
        if (result != 0)
        {
            return result;
        }
        return CompareWithVer(protocolVer, that.protocolVer);
    }

    private int CompareWithVer(string sourceVer, string destVer)
    {
        // A part that fails to parse lands in the empty catch and compares as equal, so "2"
        // against "x" gives 0.
        int result = 0;
        try
        {
            int dest = int.Parse(destVer);
            int source = int.Parse(sourceVer);
            if (source > dest)
            {
                result = 1;
            }
            else if (source < dest)
            {
                result = -1;
            }
            else
            {
                result = 0;
            }
        }
        catch (Exception)
        {
        }
        return result;
    }

    public int CompareWithBuildVer(VersionDRAVEVAN version)
    {
        int result = 0;
        if (version == null)
        {
            return 0;
        }
        try
        {
            result = CompareWithVer(buildVer, version.buildVer);
        }
        catch (Exception)
        {
        }
        return result;
    }

    public override string ToString()
    {
        return majorVer + "." + sdkVer + "." + protocolVer + "." + buildVer;
    }

}
