using System;

public static class SysInfoManager
{
    /// <summary>
    /// A machine of four cores or more and 4 GiB or more counts as high.
    /// </summary>
    public static bool SysLevelHigh = Environment.ProcessorCount >= 4
        && GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >= 4L << 30;
}
