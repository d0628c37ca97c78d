/*
 * Manages one persistent app-of-the-day promotion. It gets parameters from the Android plugin, or
 * picks an app by weight from a cached or bundled list. It then loads the icon through a hashed
 * file cache and notifies every subscriber of onloaded. Clicked logs the click and opens the app's
 * URL. The target/callback pair is also messaged after each icon load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class AppOfTheDayU5 : MonoBehaviour {

	Texture texture;
	public event Action<Texture> onloaded = delegate {};

		private string url = string.Empty;
	 private string url2click = string.Empty;
	 private string idAppOfDay = string.Empty;
	 public List<AppOfTheDayItem> lstIOS;

		public AppOfTheDayItem currentAppOfDayIos;

		public bool succesLoad = false;
		public GameObject target;
		public string callback;
		int getTryCount;
		private static AppOfTheDayU5 instance = null;
		/// <summary>
		/// Prefers a root-level instance; if none is found, creates a new object. Every access
		/// marks the instance to survive scene loads.
		/// </summary>
		public static AppOfTheDayU5 Instance
    {
        get
        {

            if (instance == null)
            {
                var appofthedays = FindObjectsOfType<AppOfTheDayU5>();
                foreach (var a in appofthedays)
                {
                    if (a.transform.parent == null)
                    {
                        instance = a;
                    }
                }
            }

            if (instance == null)
            {
                var o = new GameObject();
                instance = o.AddComponent<AppOfTheDayU5>();
                o.name = "App Of Day Manager";
            }

			DontDestroyOnLoad(instance);
            return instance;
        }
    }
	
	/// <summary>
	/// Late subscribers still get an icon that has already loaded.
	/// </summary>
	public void addOnLoaded(Action<Texture> on)
	{
		onloaded += on;
		if (texture) {
			on(texture);
		}
	}

    void Start()
    {

		// Copies other than the chosen singleton remove themselves.
		if (Instance != this) {
			Destroy(this);
			return;
		}

        if (gameObject == null) return;

		AppOfTheDayReady ("NOAPPOFDAY");
    }
 


    public void AppOfTheDayReady(string AppOfDayParams)
    {

        // With no parameters yet, it asks the plugin again after a delay instead of loading
        // anything.
        if (AppOfDayParams == "NOAPPOFDAY")
        {
			StartCoroutine (askAppOfDayAgain ());
           
            return;
        }

        // Expects four §-separated fields: index 1 is the icon URL, 2 the id and 3 the click URL.
        // Field 0 is not read.
        string[] tabvalues = AppOfDayParams.Split("§".ToCharArray());

        if( tabvalues.Length==4)
        {
            url = tabvalues[1];
            idAppOfDay = tabvalues[2];
            url2click = tabvalues[3];
            StartCoroutine(loadAppOfTheDayIcon(url));
        }
        else
        {
            Debug.Log("APPOFTHEDAY MISSING PARAMS !!! : " + tabvalues.Length);
        }
    }

	/// <summary>
	/// Asks again each time the coroutine runs. The counter resets and the request stops once it
	/// passes 20.
	/// </summary>
	System.Collections.IEnumerator askAppOfDayAgain(){
		yield return new WaitForSeconds (1);
		getTryCount++;
		if (getTryCount > 20) {
			getTryCount = 0;
		} else {
			AndroidPlugin.Mmusia.sendAppOfTheDay();
		}
	}

	void getIcon(bool forceLocal){

		// Limits recursive retries: a third call returns without loading.
		getTryCount++;
		if(getTryCount > 2)
			return;

		if(succesLoad)
			return;

		lstIOS = new List<AppOfTheDayItem>();

		// Each line holds package;name;store id;icon;weight, matching the constructor's argument
		// order. Lines with any other field count are skipped.
		if(File.Exists(Application.persistentDataPath+"/appofdayios") && !forceLocal){

			//Loaded from File !!!
			
			string appofdayios =  File.ReadAllText(Application.persistentDataPath+"/appofdayios");
			
			string[] appss = appofdayios.Split("\n".ToCharArray());
			
			// A cached file with fewer than 3 lines is dropped, and the call retries from the
			// bundled resource.
			if(appss.Length<3){
				File.Delete(Application.persistentDataPath+"/appofdayios");
				getIcon(true);
				return;
			}
			
			for(int i = 0;i<appss.Length;i++){
				if(appss[i]!=string.Empty){
					string[] appparam = appss[i].Split(";".ToCharArray());
					if(appparam.Length==5){
						
						lstIOS.Add(new AppOfTheDayItem(appparam[3],appparam[0],appparam[1],appparam[2],int.Parse(appparam[4])));
					}
					
				}
			}
			
			if(lstIOS.Count ==0){
				File.Delete(Application.persistentDataPath+"/appofdayios");
				getIcon(true);
				return;
			}
		}else{
			
			//Loaded from Resources Assets 
			
			TextAsset res =  (TextAsset)Resources.Load("appofdayios", typeof(TextAsset));
			
			string[] appss = res.text.Split("\n".ToCharArray());
			
			for(int i = 0;i<appss.Length;i++){
				if(appss[i]!=string.Empty){
					string[] appparam = appss[i].Split(";".ToCharArray());
					if(appparam.Length==5){
						lstIOS.Add(new AppOfTheDayItem(appparam[3],appparam[0],appparam[1],appparam[2],int.Parse(appparam[4])));
					}
					
				}
			}
		}

		var currentPackage = PluginScript.Instance.getPName();
		
		// Removes the running app so it never promotes itself.
		lstIOS= lstIOS.FindAll(delegate(AppOfTheDayItem x) {
			return x.PackageName != currentPackage;
		});
		
		int weightTotal = 0;
		for(int i = 0;i<lstIOS.Count;i++){
			lstIOS[i].WeightStart = weightTotal;
			weightTotal += lstIOS[i].Weight;
			lstIOS[i].WeightEnd = weightTotal;
		}
		
		// Picks 1..weightTotal. Ranges share boundaries, and the first match wins: weights 3,2
		// give ranges 0–3 and 3–5, so 1–3 pick the first app and 4–5 the second.
		int randomValue = UnityEngine.Random.Range(0, weightTotal)+1;
		for(int i = 0;i<lstIOS.Count;i++){
			if(lstIOS[i].WeightStart <= randomValue && lstIOS[i].WeightEnd >= randomValue ){
				currentAppOfDayIos = lstIOS[i];
				break;
			}
		}

		if(currentAppOfDayIos == null){

			Debug.LogWarning("App Of The Day Empty with Weight Method !");

			currentAppOfDayIos =lstIOS[UnityEngine.Random.Range(0,lstIOS.Count)];


		}

		StartCoroutine(loadAppOfTheDayIcon(currentAppOfDayIos.Icon));
		
		// Refreshes the cached list for later runs. The current choice is not affected.
		StartCoroutine(loadAppListFromWeb());
		
		succesLoad = true;
	}

	void OnEnable()
	{
		if(currentAppOfDayIos!=null)
			return;

		// Resets the retry counter so re-enabling starts a fresh round of requests.
		getTryCount = 0;
		AppOfTheDayReady("NOAPPOFDAY");
	}

	public void Clicked()
	{
		// The literal text "null" also counts as having no link.
		if(url2click!=string.Empty && url2click!="null")
		{
			AndroidPlugin.Mmusia.logAppOfDayClick(idAppOfDay);
			

				Application.OpenURL(url2click);
		}
	}

	IEnumerator loadAppListFromWeb(){

		WWW www = new WWW("https://api.appsource.example/ios/appofdayios.txt");

		yield return www;

		if(www.error == null){
			
			// Saves the list where the file branch of getIcon reads it.
			File.WriteAllText(Application.persistentDataPath + "/appofdayios",www.text);
		}
	}

	IEnumerator loadAppOfTheDayIcon(string url){

		string path = Application.persistentDataPath+"/imgcache/";

		if (!Directory.Exists (path)) {
			Directory.CreateDirectory(path);
		} 

		// The cache file is named by a hash of the icon URL, so each URL maps to one file.
		path += Utils.ToHash(url);

		if (File.Exists(path)){

			byte[] bytes = File.ReadAllBytes(path);
			// LoadImage resizes this placeholder 2x2 texture to the decoded image.
			Texture2D t = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			t.LoadImage(bytes);
		

			onloaded(t);
			texture = t;
			if (target != null && !String.IsNullOrEmpty(callback)) {
				target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
			}
		}
		else{
			WWW www = new WWW(url);
			yield return www;
			
			if(www.error == null && www.texture!=null)
			{
				// Caches the raw downloaded bytes, so later loads take the file branch.
				File.WriteAllBytes(path,www.bytes);

				texture = www.texture;
				onloaded(texture);
				if (target != null && !String.IsNullOrEmpty(callback)) {
					target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
				}
			}
			else{
				Debug.Log("Appofday icon ERROR = "+www.error);
			}
		}
	}
}
