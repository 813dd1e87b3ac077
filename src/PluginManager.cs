/*
 * Holds a static Android plugin object that the static Purchase and Exit calls go through. Awake
 * gets it from the static getInstance of a Java activity class, unless the DebugMode preference is
 * 1. Start reports Channels.MM as the channel to the analytics SDK. Awake must have set the plugin
 * before Purchase or Exit runs.
 */
using UnityEngine;

public class PluginManager : MonoBehaviour {
	/// <summary>
	/// Static so the static methods can reach it; Awake leaves it unset when DebugMode is 1.
	/// </summary>
	public static AndroidJavaObject _plugin;

	void Awake(){

		// A missing DebugMode key reads as 0, so the plugin is loaded unless Initialize stored 1.
		if(PlayerPrefs.GetInt("DebugMode", 0) !=1  ){
			int channel = 0;
			// channel is fixed at 0, so only the first case runs; the cases differ only in the
			// Java class name.
			switch(channel){
			case 0://MM

				// The using block disposes the class handle, while the instance returned by
				// getInstance is kept in _plugin.
				using(AndroidJavaClass cls = new AndroidJavaClass ("com.lanveren.ReclaimPart1.egame.MainActivity")){
					_plugin = cls.CallStatic<AndroidJavaObject> ("getInstance");
					Debug.Log ("PLUGIN INITIAL");
				}
				break;
			case 1:
				using(AndroidJavaClass cls = new AndroidJavaClass ("com.lanveren.ReclaimPart1.egame.baofeng.MainActivity")){
					_plugin = cls.CallStatic<AndroidJavaObject> ("getInstance");
					Debug.Log ("PLUGIN INITIAL");
				}
				break;
			case 2:
				using(AndroidJavaClass cls = new AndroidJavaClass ("com.lanveren.ReclaimPart1.egame.leshi.MainActivity")){
					_plugin = cls.CallStatic<AndroidJavaObject> ("getInstance");
					Debug.Log ("PLUGIN INITIAL");
				}
				break;
			case 3:
				using(AndroidJavaClass cls = new AndroidJavaClass ("com.lanveren.ReclaimPart1.egame.iqiyi.MainActivity")){
					
					_plugin = cls.CallStatic<AndroidJavaObject> ("getInstance");
					Debug.Log ("PLUGIN INITIAL");

				
				}
				break;
			case 4:
				using(AndroidJavaClass cls = new AndroidJavaClass ("com.lanveren.ReclaimPart1.egame.lenovo.MainActivity")){
					_plugin = cls.CallStatic<AndroidJavaObject> ("getInstance");
					Debug.Log ("PLUGIN INITIAL");
				}
				break;
			case 5:
				using(AndroidJavaClass cls = new AndroidJavaClass ("com.lanveren.ReclaimPart1.egame.anzhi.MainActivity")){
					_plugin = cls.CallStatic<AndroidJavaObject> ("getInstance");
					Debug.Log ("PLUGIN INITIAL");
				}
				break;
			case 6:
				using(AndroidJavaClass cls = new AndroidJavaClass ("com.lanveren.ReclaimPart1.egame.baidu.MainActivity")){
					_plugin = cls.CallStatic<AndroidJavaObject> ("getInstance");
					Debug.Log ("PLUGIN INITIAL");
				}
				break;
			}
		}
	}

	// Use this for initialization
	void Start () {		
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY",Channels.MM.ToString());
	}

	public static void ShowAds(){
		Debug.Log("ShowAds");
	}

	public static void Purchase(string pid){

		Debug.Log("purchase item="+pid);
		_plugin.Call("Buy",pid);
	}

	public static void Exit(){
		_plugin.Call("Exit");
	}
}
