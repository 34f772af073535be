/*
 * Boots the game for a test as the host does, with its own empty save folder; Dispose shuts the
 * engine down so the next test starts clean. The engine is static, so tests run one at a time.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class TestGame : IDisposable
{
	public GameHost Host;
	public StringWriter Output = new StringWriter();
	public string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public TestGame()
	{
		Directory.CreateDirectory(DataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Host = new GameHost(Output);
		Host.Boot();
	}

	// Runs one host command and returns what it printed.
	public string Do(string command)
	{
		Output.GetStringBuilder().Clear();
		Host.Execute(command);
		return Output.ToString();
	}

	public void Dispose()
	{
		Engine.Shutdown();
		// ListManager is a plain singleton (no object): it would keep this run's DataManager and cells.
		typeof(ListManager).GetField("pInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Directory.Delete(DataDir, true);
	}
}
