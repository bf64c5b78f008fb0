using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine with its own empty persistent data folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;   // the same number formats on every machine
        EngineLoop.Reset(DataPath);
    }

    public virtual void Dispose()
    {
        Assert.Empty(EngineLoop.Errors);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
