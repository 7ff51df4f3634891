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

	/// <summary>A map scene with the level of this day, the context already alive as after the home screen.</summary>
	protected static GameManager Map(int day = 1, bool money = false, bool tutorialSeen = true, System.Action<GameContext> setup = null)
	{
		PrefManager.SaveCurrentDay(day);
		PrefManager.SetMakeMoneyMode(money);
		PlayerPrefs.SetInt("fistTutorial", tutorialSeen ? 0 : 1);
		GameContext.Instance.LoadLevel();
		if (setup != null) setup(GameContext.Instance);
		Load("CemetaryScene", 2);
		return GameManager.Instance;
	}

	protected static Zombie Spawn(string type, float x)
	{
		var zombie = PoolUtil.Spawn<Zombie>("GamePool", type, new Vector3(x, -1, 0)).PutToMap();
		World.Step(2);
		return zombie;
	}

	protected static void Shoot(Player player)
	{
		GameManager.Instance.hudManager.OnShootDown();
		World.Step();
		GameManager.Instance.hudManager.OnShootUp();
		World.Step(10);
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
