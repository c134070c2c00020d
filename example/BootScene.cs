// The boot scene: the objects the engine would load before the client's first frame, each with the client's own classes.
using MATSDK;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Creates the boot scene's root objects and their scripts, named as the client looks them up
	/// (Game.GameStart keeps these roots; TWNetwork, UserStat, ModuleBuilder and LoadingUI are found by
	/// type, and are put on roots that survive the scene loads).
	/// Scenes are not written, so every other child or component a script asks of these objects is
	/// created blank by the engine stand-in on first use.
	/// </summary>
	public static class BootScene
	{
		public const string Name = "SceneCommon";

		public static void Load()
		{
			// The device under the engine: the game's Android activity, answered from this machine.
			UnityPlayerActivity.Install();
			Engine.LoadScene(Name, Build);
		}

		private static void Build()
		{
			// The sound channels TWSound.Initialize looks up: the music source and the effect sources.
			GameObject audio = new GameObject("Audio");
			new GameObject("BGM_Source").AddComponent<AudioSource>().transform.parent = audio.transform;
			GameObject effects = new GameObject("SE_Source");
			effects.transform.parent = audio.transform;
			for (int i = 0; i < 4; i++)
			{
				effects.AddComponent<AudioSource>();
			}
			new GameObject("CameraGroup").AddComponent<CameraConfig>();

			GameObject game = new GameObject("Game");
			game.AddComponent<Game>();
			game.AddComponent<ContentsManager>();
			game.AddComponent<TWNetwork>();
			game.AddComponent<UserStat>();

			new GameObject("GameUI").AddComponent<GameUI>();
			new GameObject("ModelessPopupUIs");
			// The dynamic font the scene assigns to EZ GUI's manager, which the chat and dynamic labels draw with.
			new GameObject("UI Manager").AddComponent<UIManager>().dynamicFontAsset = new Font();

			GameObject commonUI = new GameObject("CommonUI");
			GameObject messenger = new GameObject("Messenger");
			messenger.transform.parent = commonUI.transform;
			messenger.AddComponent<TWChatClient>();
			messenger.AddComponent<TWMessenger>();

			new GameObject("MobileAppTracker").AddComponent<MATDelegate>();
			new GameObject("ModuleBuilder").AddComponent<ModuleBuilder>();
			new GameObject("CommonLoading").AddComponent<LoadingUI>();
			new GameObject("GameObject");
			new GameObject("Canvas");
			new GameObject("EventSystem");
		}
	}
}
