using UnityEngine;
using Steamworks;

/// <summary>
/// Starts the Steam API once for the whole run and runs its callbacks every frame. It makes its own object on first use,
/// which survives scene loads; without a running Steam client it stays uninitialized.
/// </summary>
public class SteamManager : MonoBehaviour {
	private static SteamManager instance;

	private bool initialized;
	private AppId_t initializedAppId;

	private static SteamManager Instance {
		get {
			if(instance == null) {
				instance = new GameObject("SteamManager").AddComponent<SteamManager>();
			}
			return instance;
		}
	}

	public static bool Initialized {
		get { return Instance.initialized; }
	}

	/// <summary>
	/// The app id Steam runs the game as; the default value while Steam is not initialized.
	/// </summary>
	public static AppId_t appId {
		get { return Instance.initializedAppId; }
	}

	private void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
		initialized = SteamAPI.Init();
		if(initialized) {
			initializedAppId = SteamUtils.GetAppID();
		}
	}

	private void Update() {
		if(initialized) {
			SteamAPI.RunCallbacks();
		}
	}

	private void OnDestroy() {
		if(initialized) {
			SteamAPI.Shutdown();
		}
	}
}
