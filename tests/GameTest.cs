using System;
using UnityEngine;
using Xunit;

// The stand-in engine is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, with the example's scenes registered.</summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Engine.Reset();
		Scenes.Register();
	}

	public void Dispose() => Engine.Reset();

	/// <summary>Runs frames holding the keys.</summary>
	protected static void Hold(int frames, params KeyCode[] keys)
	{
		Input.SetKeys(keys);
		Engine.Run(frames);
		Input.SetKeys();
	}
}
