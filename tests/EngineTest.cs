using Sfs2X;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine world and server, with the example's scenes registered and the
/// test's scene loaded.
/// </summary>
public abstract class EngineTest
{
	protected EngineTest(string scene = null)
	{
		// Engine and server state is static and survives between tests, so each test clears it
		// first; tests also never run in parallel.
		Engine.Reset();
		GameServer.Reset();
		Scenes.Register();
		if (scene != null)
		{
			Engine.LoadScene(scene);
			Engine.Frame();
		}
	}

	protected static void Press(string buttonName)
	{
		Engine.Press(GameObject.Find(buttonName).GetComponent<Button>());
		Engine.Frame();
	}

	protected static ExtensionRequest LastRequest
	{
		get { return GameServer.Inbox[GameServer.Inbox.Count - 1]; }
	}
}
