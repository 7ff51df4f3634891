using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean world and PlayerPrefs, with the example's scenes registered.</summary>
public abstract class GameTest
{
	protected static readonly ConfigFileServer Server = Start();

	static ConfigFileServer Start()
	{
		var server = new ConfigFileServer();
		Scenes.Setup(server);
		return server;
	}

	protected GameTest()
	{
		World.Reset();
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(1);
		Scenes.JoystickType = typeof(CNTouchpad);
		CrossAdsManager.configHost = Server.Url;
		Server.Clear();
	}

	/// <summary>The home screen as the game reaches it: splash first, then Play.</summary>
	protected static HomeManager Home(int day = 1)
	{
		Load("SplashScene");
		PrefManager.SaveCurrentDay(day);
		GameContext.Instance.LoadLevel();
		Find<SplashManager>().OnPlayClick();
		World.Step(30);
		return Find<HomeManager>();
	}

	protected static void Load(string scene, int frames = 1)
	{
		World.LoadScene(scene);
		World.Step(frames);
	}

	protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	protected static void Click(Component button) { button.SendMessage("OnClick"); }

	protected static bool Logged(string text) { return World.Log.Any(l => l.Contains(text)); }

	/// <summary>Steps until a popup of this kind shows, then returns it.</summary>
	protected static T Popup<T>() where T : BaseUIManager
	{
		Assert.True(World.StepUntil(() => Find<T>() != null && Find<T>().IsShowed, 120), typeof(T).Name + " not shown");
		World.Step(20);
		return Find<T>();
	}
}
