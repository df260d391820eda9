using UnityEngine;

public class AppFlyerManager : MonoBehaviour {
	
	
	
	// Use this for initialization
	void Start () {

		// The developer key is passed both here and to init, so the two must stay in step.
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID ("YOUR_APP_ID");
		// The second argument names the GameObject that receives the SDK callbacks.
		AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY" , "AppsFlyerTrackerCallbacks");

	}

	// Update is called once per frame
	void Update () {

	}
}
