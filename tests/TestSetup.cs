using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Jalrinor.System.Managers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One fresh data folder for the run; the game's state is global, so tests run one at a time.
/// </summary>
static class TestSetup
{
    [ModuleInitializer]
    internal static void Init()
    {
        string path = Path.Combine(Path.GetTempPath(), "boxing-tests-" + Guid.NewGuid());
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable("BOXING_DATA_PATH", path);
    }

    /// <summary>
    /// Starts from the seed: the database file is made again when absent.
    /// </summary>
    public static void FreshDatabase()
    {
        WaitForWorker();
        File.Delete(Path.Combine(Environment.GetEnvironmentVariable("BOXING_DATA_PATH"), "boxing.db"));
    }

    /// <summary>
    /// The worker runs in order, so all saves handed in before have run once this returns.
    /// </summary>
    public static void WaitForWorker()
    {
        ManualResetEventSlim done = new ManualResetEventSlim();
        YxThreadHandler.GetInstance().Run<object>(() => { done.Set(); return null; });
        Assert.True(done.Wait(5000));
    }
}
