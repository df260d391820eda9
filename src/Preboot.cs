/*
 * Runs the boot sequence in one coroutine: read the server root from a streaming asset, start a
 * ping, reset the saved config name on a new build, fetch the version file and any new config,
 * build GlobalConfigDict, then load the launch scene. Bundled BasicJson entries are replaced by
 * same-named ones from a downloaded file kept in persistent data. JsonName, filepath, LoadLocal
 * and the shared StringBuilder carry state between steps, so their order matters.
 */
using System.Collections;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using EvroLio.Utils;
using System.Text;
using EvroLio.BuildInfo;
using System.Reflection;

public class Preboot : Singleton<Preboot>
{
	/// <summary>
	/// Seconds a download may run, counted by adding Time.deltaTime each frame, before it is
	/// abandoned.
	/// </summary>
	public static float k_serverpost_time_out = 1f;
	public TextAsset BasicJson;
	public GameObject BG;
	public bool DeleteAll;
	public string V_web = string.Empty;
	public string J_web = string.Empty;
	public bool LoadLocal = true;
	public int cheatEXPnumber;
	public int cheatDiamondnumber;

	public string s_web_root = "http://203.0.113.1/MusicBall";
	public string s_web_root_ping = "http://203.0.113.1/";

	private string streamingAssetsPath = string.Empty;
	public string filepath = string.Empty;
	public string JsonName = string.Empty;

	private TextAsset temptext;
	private string temptextstring;
	private StringBuilder stringbuilder = new StringBuilder();

	public List<GlobalConfigData> GlobalConfigdataDownLoadList = new List<GlobalConfigData>();
	public Dictionary<string, GlobalConfigData> GlobalConfigdataDownLoadDic = new Dictionary<string, GlobalConfigData>();

	public List<GlobalConfigData> GlobalConfigdataList = new List<GlobalConfigData>();
	public Dictionary<string, GlobalConfigData> GlobalConfigDict = new Dictionary<string, GlobalConfigData>();

	private Ping ping;

	public bool overtime;
	public bool canping;
	IEnumerator Start()
	{
		// Must finish first, since s_web_root and the ping host both come from op.json.
		yield return StartCoroutine (ParseWebRoot());
		s_web_root_ping = s_web_root.Replace("MusicBall", string.Empty);
		// Uri.Host keeps only the host name that Ping needs; the result is checked once later as
		// canping.
		ping = new Ping (new Uri(s_web_root_ping).Host);

		// Runs before LoadVersion so that a new build tag clears NewJsonName and forces a fresh
		// config download.
		HasUpdateVersion();
		DontDestroyOnLoad(gameObject);
		Utils.SetQualityScreen();

		yield return null;

		// Runs after HasUpdateVersion, so it also erases the SetupVersion just stored.
		if (DeleteAll)
			PlayerPrefs.DeleteAll ();

		yield return StartCoroutine (LoadVersion());
		canping = ping.isDone;
		if (LoadLocal) 
		{
			// A name saved by an earlier download is reused only if its file path resolves inside
			// persistent data; otherwise only the bundled config is loaded.
			if (UnityEngine.PlayerPrefs.GetString("NewJsonName") != string.Empty)
			{
				JsonName = UnityEngine.PlayerPrefs.GetString("NewJsonName");
				Setfilepath();
				if (IsInsideDataPath(filepath))
					ChangeUpdate();
				else
					LoadBasicJson ();
			}
			else
				LoadBasicJson ();
			yield return null;
		}
		else
		{
			// Reached when LoadLocal is false, for example after LoadNewGlobalConfig wrote a new
			// file, which also set filepath.
			ChangeUpdate();
			yield return null;
		}

		// Adds the inspector amount to the saved Diamond count on every boot; zero leaves it
		// unchanged.
		PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") + cheatDiamondnumber);
		PriviFenSDKUtils.s_appsflyerDeviceId = AppsFlyer.getAppsFlyerId();
		PriviFenSDKUtils.Initialize();
		SceneManager.LoadScene("GameLaunch",LoadSceneMode.Additive);
		// BG is hidden only at the end of the frame in which the scene load was requested.
		yield return StartCoroutine (BGunenable());

		int StartTime = PlayerPrefs.GetInt("GameStartTime", 0);
		StartTime++;
		PlayerPrefs.SetInt("GameStartTime", StartTime);
	}
	void Update()
	{
	}

	/// <summary>
	/// Compares the saved build tag with the current one; on a change the saved config name is
	/// blanked and the new tag stored.
	/// </summary>
	void HasUpdateVersion()
	{
		string LastVersion = PlayerPrefs.GetString("SetupVersion");
		string CurVersion = EvroLio.BuildInfo.BuildInfo.buildTag;
		if (LastVersion != CurVersion)
		{
			PlayerPrefs.SetString("NewJsonName", string.Empty);
			PlayerPrefs.SetString("SetupVersion", CurVersion);
		}
	}


	/// <summary>
	/// Loads the downloaded config first, then the bundled one, because LoadBasicJson clears
	/// GlobalConfigDict; downloaded entries then overwrite same-named bundled ones, and names
	/// absent from the bundled set are dropped.
	/// </summary>
	void ChangeUpdate()
	{
		LoadDownLoadJson ();
		LoadBasicJson ();
		foreach (KeyValuePair<string, GlobalConfigData> pair in GlobalConfigdataDownLoadDic)
		{
			if (GlobalConfigDict.ContainsKey (pair.Value.name)) 
			{
				GlobalConfigDict [pair.Value.name] = GlobalConfigdataDownLoadDic [pair.Value.name];
			}
		}
	}


	/// <summary>
	/// Fetches the version file for this build tag; a timeout sets overtime and an error quits,
	/// both leaving JsonName unchanged. On success its HotUpdata field becomes JsonName and the
	/// config download follows.
	/// </summary>
	IEnumerator LoadVersion()
	{
		stringbuilder.Remove (0, stringbuilder.Length);
		stringbuilder.Append (s_web_root);
		stringbuilder.Append ("/");
		stringbuilder.Append (ServerPlatform);
		stringbuilder.Append ("/");
		stringbuilder.Append (DeBugOrNot);
		stringbuilder.Append ("/v_");
		stringbuilder.Append (BuildInfo.buildTag);
		stringbuilder.Append (".json");
		V_web = stringbuilder.ToString ();
		using (WWW www = new WWW(stringbuilder.ToString ()))
		{
			float time = 0;
			while (string.IsNullOrEmpty(www.error) && !www.isDone)
			{
				time += Time.deltaTime;
				if (time > k_serverpost_time_out) 
				{
					overtime = true;
					yield break;
				}
				yield return null;
			}

			if(!(string.IsNullOrEmpty(www.error) && www.isDone))
			{
				yield break;
			}

			Hashtable ht = FCJson.jsonDecode (www.text) as Hashtable;
			// An 'as' cast, so a missing or non-string field leaves JsonName null.
			JsonName = ht ["HotUpdata"] as string;
			yield return null;
			yield return StartCoroutine (LoadNewGlobalConfig ());
		}

		yield return null;
	}

	IEnumerator LoadNewGlobalConfig()
	{
		// Downloads only when the name differs from the last one saved, so an unchanged config is
		// not fetched again.
		if (PlayerPrefs.GetString ("NewJsonName") != JsonName)
		{
			stringbuilder.Remove (0, stringbuilder.Length);
			stringbuilder.Append (s_web_root);
			stringbuilder.Append ("/");
			stringbuilder.Append (ServerPlatform);
			stringbuilder.Append ("/");
			stringbuilder.Append (DeBugOrNot);
			stringbuilder.Append ("/");
			stringbuilder.Append (JsonName);
			J_web = stringbuilder.ToString ();
			using (WWW jsonwww = new WWW (stringbuilder.ToString ()))
			{
				float time = 0;
				while (string.IsNullOrEmpty (jsonwww.error) && !jsonwww.isDone)
				{
					time += Time.deltaTime;
					if (time > k_serverpost_time_out) 
					{
						yield break;
					}
					yield return null;
				}

				if (!(string.IsNullOrEmpty (jsonwww.error) && jsonwww.isDone))
				{
					yield break;
				}

				byte[] _assetByte = jsonwww.bytes;
				int length = _assetByte.Length;
				Setfilepath();
				// Example: a JsonName of "../x.json" resolves to the parent of persistent data and
				// is refused, so nothing is written.
				if (!IsInsideDataPath(filepath))
				{
					yield break;
				}
				CreateFile(filepath, _assetByte, length);
				// Saved only after the file is written, so a failed download is retried next boot;
				// clearing LoadLocal makes Start merge the new file at once.
				PlayerPrefs.SetString("NewJsonName", JsonName);
				LoadLocal = false;
			}
		}

		yield return null;
	}

	IEnumerator BGunenable()
	{
		yield return new WaitForEndOfFrame ();
		BG.SetActive (false);
	}

	void Setfilepath()
	{
		filepath = Application.persistentDataPath + "/" + JsonName;
	}

	private bool IsInsideDataPath(string path)
	{
		// Both paths are normalised with GetFullPath; the base gets exactly one trailing separator
		// so a sibling such as "<data>Other" does not pass the ordinal prefix test.
		string basePath = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		return Path.GetFullPath(path).StartsWith(basePath, StringComparison.Ordinal);
	}

	void StreamingAssetsPath()
	{
		streamingAssetsPath = "jar:file://" + Application.dataPath + "!/assets//" + 	"global_config" + 	".json";
	}

	/// <summary>
	/// Replaces any existing file, since FileInfo.Delete does not throw when the file is absent,
	/// then writes the first length bytes.
	/// </summary>
	void CreateFile(string path, byte[] info,int length) {
		Stream sw; 
		FileInfo file = new FileInfo(path); 
		file.Delete();
		sw = file.Create();
		sw.Write(info, 0, length);
		sw.Close();          
		sw.Dispose();
	}




	public static string ServerPlatform
	{
		get
		{
			return "android";
		}
	}

	public static string DeBugOrNot
	{
		get
		{
			return "live";
		}
	}
		
	/// <summary>
	/// Builds a GlobalConfigData by reflection: each key is matched to a public field by name, then
	/// by alias, and unmatched keys are skipped.
	/// </summary>
	private object ConvertData(object row)
	{
		Hashtable hashtable = row as Hashtable;
		Type t = typeof(GlobalConfigData);
		object d = Activator.CreateInstance(t);
		foreach (string s in hashtable.Keys)
		{
			FieldInfo f = t.GetField(s);
			if (f == null)
			{
				f = FieldAliasAttribute.GetFieldInfoByAliasName(d, s);
			}
			if (f == null)
			{
				continue;
			}
			
			// special unpack for array. hashtable unpacked Array became ArrayList
			object v = hashtable[s];
			// Only string[], int[] and float[] fields are filled from lists; list values for other
			// field types are skipped. ArrayList.ToArray needs each element to be exactly the
			// target type.
			if (v is ArrayList)
			{
				if (f.FieldType == typeof(string[]))
				{
					string[] nv = (string[])(v as ArrayList).ToArray(typeof(string));
					f.SetValue(d, nv);
				}
				else if (f.FieldType == typeof(int[]))
				{
					int[] nv = (int[])(v as ArrayList).ToArray(typeof(int));
					f.SetValue(d, nv);
				}
				else if (f.FieldType == typeof(float[]))
				{
					float[] nv = (float[])(v as ArrayList).ToArray(typeof(float));
					f.SetValue(d, nv);
				}
			}
			else
			{
				f.SetValue(d, v);
			}
		}
		return d;
	}


	/// <summary>
	/// Reads the downloaded file as UTF-8 into the download list and rebuilds the download
	/// dictionary by name; a repeated name makes Add throw.
	/// </summary>
	void LoadDownLoadJson()
	{
		GlobalConfigdataList.Clear ();
		byte[] _assetByte = System.IO.File.ReadAllBytes(filepath);
		string jsonString = System.Text.Encoding.UTF8.GetString (_assetByte);
		JsonHashtable jsonHashtable = FCJson.jsonDecode (jsonString) as JsonHashtable;
		foreach (var row in jsonHashtable.ValueList)
		{
			GlobalConfigdataDownLoadList.Add ((GlobalConfigData)this.ConvertData (row));
		}
		GlobalConfigdataDownLoadDic.Clear ();
		for (int i = 0; i < GlobalConfigdataDownLoadList.Count; i++) 
		{
			GlobalConfigdataDownLoadDic.Add (GlobalConfigdataDownLoadList [i].name, GlobalConfigdataDownLoadList [i]);
		}
	}

	/// <summary>
	/// Rebuilds GlobalConfigdataList and GlobalConfigDict from the bundled BasicJson; a repeated
	/// name makes Add throw.
	/// </summary>
	void LoadBasicJson()
	{
		GlobalConfigdataList.Clear ();
		string jsonString = BasicJson.text;	
		JsonHashtable jsonHashtable = FCJson.jsonDecode (jsonString) as JsonHashtable;
		foreach (var row in jsonHashtable.ValueList)
		{
			GlobalConfigdataList.Add ((GlobalConfigData)this.ConvertData (row));
		}
		GlobalConfigDict.Clear ();
		for (int i = 0; i < GlobalConfigdataList.Count; i++) 
		{
			GlobalConfigDict.Add (GlobalConfigdataList [i].name, GlobalConfigdataList [i]);
		}

	}

	/// <summary>
	/// No timeout here: it yields until op.json is read or errors, then takes its Url field as the
	/// server root.
	/// </summary>
	private IEnumerator ParseWebRoot()
	{
		string url = Utils.GetStreamingAssetUrl("op.json");
		using (WWW www = new WWW(url))
		{
			while (string.IsNullOrEmpty(www.error) && !www.isDone)
			{
				yield return null;
			}
			Hashtable ht = FCJson.jsonDecode(www.text) as Hashtable;
			s_web_root = ht["Url"] as string;
		}
	}
}
