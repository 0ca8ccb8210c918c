/*
 * Connects to the Kongregate API through the hosting page's JavaScript. The first instance to
 * start asks the page to initialise the API and to call OnKongregateAPILoaded on this object by
 * name. That callback marks it ready, and SubmitStatistic forwards statistics only after that.
 */
using UnityEngine;

public class KongregateApi : MonoBehaviour {

	static KongregateApi instance;

	public bool isReady;
	public int userId;
	public string userName = "Guest";
	public string gameAuthToken = string.Empty;

	public void Start() {
		if (instance == null) {
			Application.ExternalEval(
				"if(typeof(kongregateUnitySupport) != 'undefined'){" +
					"kongregateUnitySupport.initAPI('" + gameObject.name + "', 'OnKongregateAPILoaded');" +
				"};");

			instance = this;
		}
	}

	public void OnKongregateAPILoaded(string userInfoString) {
		isReady = true;

		// The reply is pipe-separated as id, name and token, so "42|Ann|abc" gives userId 42.
		var userInfo = userInfoString.Split('|');
		userId = int.Parse(userInfo[0]);
		userName = userInfo[1];
		gameAuthToken = userInfo[2];
	}

	public static void SubmitStatistic(string name, int value) {
		if (instance.isReady) {
			Application.ExternalCall(
				"kongregate.stats.submit",
				name,
				value);
		}
	}
}
