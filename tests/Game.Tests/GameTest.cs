using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine with the levels that example/ builds, and plays the start's own commands.
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		Host.Output = line => { };
		Levels.Register();
		Host.SetScreen(640, 960, 0);
		Host.SetSeed(1);
	}

	protected static void Play(params string[] lines)
	{
		foreach (string line in lines)
			Program.Run(line);
	}

	protected static T Get<T>(string name) where T : Component
	{
		return Host.FindAny(name).GetComponent<T>();
	}

	protected static bool Printed(string text)
	{
		return Host.Lines.Exists(line => line.Contains(text));
	}
}
