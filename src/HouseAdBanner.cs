/*
 * Builds the house-ad banner when it starts. It plays the object's position tween, wraps each
 * texture in a UITexture, and creates ten fixed banner models. These are sorted by descending
 * priority. setContent then asks an Android plugin, banner by banner, whether each package is
 * installed, and fills up to four slots from list with banners that are not installed. Slots for
 * banners that are not filled keep their existing active state.
 */
using UnityEngine;
using System.Linq;

public class HouseAdBanner : MonoBehaviour {

	public BannerGravity gravity;

	/// <summary>
	/// Slots are filled in order by setContent, and at most the first four are used, so at least
	/// four entries are needed when four banners qualify.
	/// </summary>
	public GameObject[] list; // Holding game objects
	public BannerModel[] bannerList; // Array holding banner objects
    private UITexture[] iconsTextures = null;
	public Texture[] textures;

	// Use this for initialization
	void Start () {
        gameObject.GetComponent<TweenPosition>().PlayForward();

        // One wrapper per texture; the banners below read iconsTextures[0] through [9], so
        // textures needs at least ten entries.
        iconsTextures = new UITexture[textures.Length];
		for (int i = 0; i < textures.Length; ++i) {
            iconsTextures[i] = new UITexture();
            iconsTextures[i].mainTexture = textures[i];
		}
			

		// init bannerlist
		bannerList = new BannerModel[10];
		// Priority, not id, decides display order after the sort below.
		bannerList [0] = new BannerModel ("market://details?id=com.zalridor.zebrasimulator3d", "Zebra Simulator",string.Empty, "com.zalridor.zebrasimulator3d", 35, 1, iconsTextures[0]);
		bannerList [1] = new BannerModel ("market://details?id=com.zalridor.helicopterflightsimulator3d", "Helicopter Flight Simulator 3D", string.Empty, "com.zalridor.helicopterflightsimulator3d", 25, 2, iconsTextures[1]);
		bannerList [2] = new BannerModel ("market://details?id=com.zalridor.fighterjetflightsimulator", "FighterJet Flight Simulator 3D", string.Empty, "com.zalridor.fighterjetflightsimulator", 30, 4, iconsTextures[2]);
		bannerList [3] = new BannerModel ("market://details?id=com.zalridor.pizzadeliverytruck", "Pizza Delivery Truck Simulator", string.Empty, "com.zalridor.pizzadeliverytruck", 40, 5, iconsTextures[3]);
		bannerList [4] = new BannerModel ("market://details?id=com.zalridor.rescue911simulator", "Ambulance Driver - Rescue 911", string.Empty, "com.zalridor.rescue911simulator", 20, 6, iconsTextures[4]);
		bannerList [5] = new BannerModel ("market://details?id=com.zalridor.taxidriving3dparking", "Taxi Driving Simulator 3D", string.Empty, "com.zalridor.taxidriving3dparking", 15, 7, iconsTextures[5]);
		bannerList [6] = new BannerModel ("market://details?id=com.zalridor.monstertruck3d", "Monster Truck Simulator 3D", string.Empty, "com.zalridor.monstertruck3d", 10, 8, iconsTextures[6]);
		bannerList [7] = new BannerModel ("market://details?id=com.zalridor.firefightertruck3d", "Firefighter Truck Simulator 3D", string.Empty, "com.zalridor.firefightertruck3d", 8, 9, iconsTextures[7]);
		bannerList [8] = new BannerModel ("market://details?id=com.zalridor.policecarparking3d", "Crazy Police Arrest Simulator", string.Empty, "com.zalridor.policecarparking3d", 5,10 , iconsTextures[8]);
		bannerList [9] = new BannerModel ("market://details?id=com.zalridor.giraffesimulator", "Giraffe Simulator 3D", string.Empty, "com.zalridor.giraffesimulator", 50, 3, iconsTextures[9]);

		// sort the list
		bannerList = bannerList.OrderByDescending (x => x.priority).ToArray();

		// setting content
		setContent ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Walks bannerList in priority order, e.g. priorities 50, 40, 35, 30 come first, so the entry
	/// with id 3 is checked before id 5.
	/// </summary>
	void setContent () {
        if (gravity == BannerGravity.bottom)
        {
        }

        Debug.Log("House Ad Banner Initiated");
        try
        {
            // Number of slots filled so far, and also the index into list for the next slot.
            int count = 0;
            for (int i = 0; i < bannerList.Length; ++i)
            {
                // Stops once four slots are filled, so later, lower-priority banners are never
                // checked.
                if (count >= 4)
                {
                    return;
                }
                // Defaults to installed, so a slot is only filled after the plugin reports the
                // package as missing.
                bool isAppInstalled = true;
                AndroidJavaObject currentActivity = null;
                AndroidJavaObject adsPlugin = null;
                try
                {
                    using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    }
                    Debug.Log("Check package: " + bannerList[i].packageId);
                    using (AndroidJavaClass adsPluginClass = new AndroidJavaClass("com.elretec.ads.NuttyAds"))
                    {
                        if (adsPluginClass != null)
                        {
                            adsPlugin = adsPluginClass.CallStatic<AndroidJavaObject>("getInstance");
                            if (adsPlugin == null)
                            {
                                Debug.Log("MARLO: toastExample is null");
                            }

                            // If adsPlugin is null this throws; the inner catch logs it and the
                            // slot stays unfilled.
                            isAppInstalled = adsPlugin.Call<bool>("isApplicationInstalled", currentActivity, (bannerList[i].packageId));
                        }
                    }
                    if (!isAppInstalled)
                    {
                        // The banner model is set before activation, so the slot has its model by
                        // the time it is visible.
                        list[count].gameObject.GetComponent<BannerObject>().banner = bannerList[i];
                        // The slot needs both a BannerObject and a UITexture component on the same
                        // object.
                        list[count].gameObject.GetComponent<UITexture>().mainTexture = bannerList[i].texture.mainTexture;
                        list[count].SetActive(true);
                        count++;
                    }
                    else
                    {
                        Debug.Log("App is already installed" + bannerList[i].name);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    // Java references are released for each banner, even when the check throws.
                    if (currentActivity != null) currentActivity.Dispose();
                    if (adsPlugin != null) adsPlugin.Dispose();
                }
            }
        }
        catch (UnityException e)
        {
            Debug.Log("Java object creation exception:" + e.Message);
        }
    }
}
