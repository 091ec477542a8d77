/*
 * Shows a cross-promotion splash but passes straight through it. Start hides the house-ad banner,
 * then PlayNowButtonClicked shows it again, sets the game manager's ad flag and initial state,
 * pushes the main menu and destroys this object. PopulateList fills the grid with one clickable
 * item for each banner in the shared bannerList whose package is not installed.
 */
using System;
using UnityEngine;

public class CrossPromoSplashScript : BaseMenu {
	public GameObject bannerItemPrefab;
	public Transform grid;
	private UITexture[] iconsTextures = null;
	public Texture[] textures;
	/// <summary>
	/// Static, so every instance shares it; PopulateList reads its Length, so it must be assigned
	/// before that call.
	/// </summary>
	public static BannerModel[] bannerList = null;
	public GameObject playNow;
	public GameObject HouseAdBanner;
	private bool isShown;

	private void OnEnable () {
	}

	void Awake () {
		isShown = false;
	}

	void Start () {
		HouseAdBanner.SetActive (false);
		PlayNowButtonClicked ();
	}
	void Update () {
	}

	void PopulateList () {
		for (int i = 0; i < bannerList.Length; ++i) {
			// Starts true, so an item is only created once the plugin reports the package as not
			// installed.
			bool isAppInstalled = true;
			AndroidJavaObject currentActivity = null;
			AndroidJavaObject adsPlugin = null;
			try {
				// The activity and plugin are fetched again for each banner, and the finally block
				// disposes both on every pass.
				using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				}
				Debug.Log ("Check package: " + bannerList[i].packageId);
				using (AndroidJavaClass adsPluginClass = new AndroidJavaClass ("com.elretec.ads.NuttyAds")) {
					if (adsPluginClass != null) {
						adsPlugin = adsPluginClass.CallStatic<AndroidJavaObject> ("getInstance");
						if (adsPlugin == null) {
							Debug.Log ("MARLO: toastExample is null");
						}

						// Throws if adsPlugin is null; the catch below logs it and that banner
						// gets no item.
						isAppInstalled = adsPlugin.Call<bool> ("isApplicationInstalled", currentActivity, (bannerList[i].packageId));
					}
				}
				if (!isAppInstalled) {
					var item = Instantiate (bannerItemPrefab) as GameObject;
					item.GetComponent<BannerObject> ().banner = bannerList [i];
					item.GetComponentInChildren<UILabel> ().text = bannerList [i].name;
					item.GetComponentInChildren<UITexture> ().mainTexture = bannerList [i].texture.mainTexture;
					// Setting the parent keeps world scale, so localScale is reset to one
					// afterwards.
					item.transform.parent = grid;
					item.transform.localScale = Vector3.one;
				} else {
					Debug.Log ("App is already installed" + bannerList[i].name);
				}
			} catch (System.Exception e) {
				Debug.LogException (e);
			} finally {
				if (currentActivity != null) currentActivity.Dispose ();
				if (adsPlugin != null) adsPlugin.Dispose ();
			}
		}
		// Repositions once after the loop, laying out every item added above.
		grid.GetComponent<UIGrid> ().repositionNow = true;
		grid.GetComponent<UIGrid> ().Reposition ();
	}

	public void PlayNowButtonClicked () {
		isShown = true;
		Debug.Log ("Play Now button clicked");
		HouseAdBanner.SetActive (true);
		Singleton<GameManager>.Instance.showAd = true;
		Singleton<GameManager>.Instance.initialState = GameManager.GameState.MainMenu;
		Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.MainMenu);
		// Deactivating hides the splash at once, while Destroy only removes it at the end of the
		// frame.
		gameObject.SetActive (false);
		Destroy (gameObject);
	}
}

/// <summary>
/// Plain data for one promoted app: store link, display name, package id checked for installation,
/// sort priority, id and icon texture.
/// </summary>
public class BannerModel {
	public string targetUrl;
	public string name;
	public string imageUrl;
	public string packageId;
	public int priority;
	public int id;
	public UITexture texture;

	public BannerModel () {
		targetUrl = string.Empty;
		name = string.Empty;
		imageUrl = string.Empty;
		packageId = string.Empty;
		priority = 0;
		id = 0;
		texture = null;
	}

	public BannerModel (string targetUrl, string name, string imageUrl, string packageId, int priority, int id, UITexture texture) {
		this.targetUrl = targetUrl;
		this.name = name;
		this.imageUrl = imageUrl;
		this.packageId = packageId;
		this.priority = priority;
		this.id = id;
		this.texture = texture;
	}
}
