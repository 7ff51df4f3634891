// The engine's part: registers the scenes, loads SplashScene and runs frames until the game asks
// to quit. The game-config and cross-ads servers are the local file server of stubs/.
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		using (var server = new ConfigFileServer())
		{
			server.Put("game-config.example", "/config_1_4_5.txt", "{\"isAdmobEnable\":true,\"isAutoGooglePlusEnable\":true}");
			Scenes.Setup(server);
			World.LoadScene("SplashScene");
			while (!World.QuitRequested && World.FrameCount < 36000) World.Step();
			Debug.Log("Example ends after frame " + World.FrameCount);
		}
	}
}
