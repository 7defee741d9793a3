// Stand-in for the RevMob SDK, an ad service that is not rebuilt: it keeps the ids and answers through IRevMobListener
// on the object named at Start; a fullscreen is received on a later frame and shown when asked.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener {
	void AdDidReceive(string revMobAdType);
	void AdDidFail(string revMobAdType);
	void AdDisplayed(string revMobAdType);
	void UserClickedInTheAd(string revMobAdType);
	void UserClosedTheAd(string revMobAdType);
	void InstallDidReceive(string message);
	void InstallDidFail(string message);
}

public class RevMob {

	public Dictionary<string, string> appIds;
	public string listenerName;

	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName) {
		Engine.Say("RevMob.Start Android " + appIds["Android"] + ", IOS " + appIds["IOS"] + ", listener " + gameObjectName);
		return new RevMob { appIds = appIds, listenerName = gameObjectName };
	}

	internal IRevMobListener listener => GameObject.Find(listenerName)?.GetComponent<IRevMobListener>();

	public RevMobFullscreen CreateFullscreen() {
		Engine.Say("RevMob.CreateFullscreen");
		((MonoBehaviour)listener).StartCoroutine(Receive());
		return new RevMobFullscreen { sdk = this };
	}

	IEnumerator Receive() {
		yield return null;
		Engine.Say("RevMob fullscreen received");
		listener.AdDidReceive("Fullscreen");
	}
}

public class RevMobFullscreen {

	internal RevMob sdk;

	public void Show() {
		Engine.Say("RevMob fullscreen shown");
		sdk.listener.AdDisplayed("Fullscreen");
	}
}
