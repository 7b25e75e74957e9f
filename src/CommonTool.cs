/*
 * Static string-parsing helpers that return 0 or false when the text does not parse, because
 * TryParse leaves the out value at its default on failure.
 */
using UnityEngine;

public class CommonTool {

	public CommonTool() {}

	public static int ParseInt(string str)
	{
		int iResult = 0;
		int.TryParse(str, out iResult);
		return iResult;
	}

    public static long ParseLong(string str)
    {
        long lResult = 0;
        long.TryParse(str, out lResult);
        return lResult;
    }

    public static bool ParseBool(string str)
    {
        bool bResult = false;
        bool.TryParse(str, out bResult);
        return bResult;
    }

    public static long ParseCloudTime(string str)
    {
        // Keeps only the first 10 characters, so "1234567890123" parses as 1234567890.
        if (str.Length>10)
        {
            str = str.Substring(0,10);
        }
        long lResult = 0;
        long.TryParse(str, out lResult);
        return lResult;
    }


}
