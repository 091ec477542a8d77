/*
 * Opens the attached banner's target URL when its icon is clicked and logs a cross-promotion
 * analytics event for it.
 */
using UnityEngine;

public class BannerObject : MonoBehaviour {
	public BannerModel banner;

	// Use this for initialization
	void Awake () {

    }
	void Start () {
		
	}

	void OnClick () {
		if (banner != null) {
			Application.OpenURL (banner.targetUrl);

			// Icons parented under a grid log a splash-screen click; any other parent logs a
			// banner click.
			if (transform.parent.name.Contains ("Grid")) {
				UniversalAnalytics.LogEvent (Constants.GA_CATEGORY_TYPE_CROSSPROMO, "Icon Splash Screen Clicked", banner.targetUrl, 0);
			} else {
				UniversalAnalytics.LogEvent (Constants.GA_CATEGORY_TYPE_CROSSPROMO, "Icon Banner Clicked", banner.targetUrl, 0);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
