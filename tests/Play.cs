using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, with a save file of the test's own.</summary>
public static class Play
{
	public static void Fresh()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".json");
		Host.Start();
	}

	/// <summary>The player starts again on the same save file.</summary>
	public static void Restart() { Host.Start(); }

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Assert.True(Host.Command(c), c);
	}

	public static DataManager DM { get { return DataManager.Instance; } }
}
