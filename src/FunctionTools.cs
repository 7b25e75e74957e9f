using System;

public static class FunctionTools
{
    static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    //毫秒
    public static long DateTimeToUnixTime(DateTime t)
    {
        return (long)(t.ToUniversalTime() - epoch).TotalMilliseconds;
    }
    //秒
    public static long DateTimeToUnixTimeTen(DateTime t)
    {
        return (long)(t.ToUniversalTime() - epoch).TotalSeconds;
    }
}
