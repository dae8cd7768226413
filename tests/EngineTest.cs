using System.IO;
using UnityEngine;
using Xunit;

// The tests share the scripts' singletons and PlayerPrefs: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine and empty PlayerPrefs in a file of the tests' own.
/// </summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Host.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs-" + System.Environment.ProcessId + ".txt");
		Host.Reset();
		PlayerPrefs.DeleteAll();
	}
}
