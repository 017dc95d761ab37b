/*
 * Keeps seven score tables in _settings, indexed by HighscoreType. The local table is stored as
 * JSON in PlayerPrefs, and the six online tables are filled together by one web request. If the
 * static _newScore is set when Awake runs, an Android prompt asks for a name, and its handlers
 * then record the score locally, publish HighscoresLoadedEvent, upload the score and reload the
 * online tables. Otherwise the online tables load at once, and views poll GetScore until a table
 * reports Loaded.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

using UnityEngine;
using System.Collections.Generic;

using LitJson;
using System.Security.Cryptography;
using System.Text;
using System.Linq;


public class HighscoreManagerBehaviour : MonoBehaviour {

    public class HighscoresLoadedEvent : EventBase<bool>
    {
    }

	private const string secretKey = "YOUR_SECRET_KEY";
	public int _level = 0;
	public string _highscoreKey = "HIGHSCORE_KEY";
	/// <summary>
	/// The seven slots match the enum values 0 to 6, and Awake fills each one with an empty setting
	/// before any load touches it.
	/// </summary>
	private HighscoreSetting[] _settings = new HighscoreSetting[7];

	public string _addScoreUrl = "http://highscores.example/Highscore/Add";
	public string _getScoreUrl = "http://highscores.example/Highscore/Get";
	public string _appId = "YOUR_APP_ID";
	
	/// <summary>
	/// Because this field is static, it outlives scene loads; AddScore(string, int) sets it, and
	/// its presence at Awake triggers the name prompt.
	/// </summary>
	public static HighscoreEntry _newScore = null;
	private int _score = 0;
	
	public enum HighscoreType {
		LOCAL = 0,
		DAILY,
		WEEKLY,
		ALLTIME,
		MATCH_DAILY,
		MATCH_WEEKLY,
		MATCH_ALLTIME
	};
	
	public void Awake() {
		
		
		for(int i = 0; i < _settings.Length; ++i) {
			_settings[i] = new HighscoreSetting();
		}
		LoadSetting(HighscoreType.LOCAL);
		
		if(_newScore != null) {
			AddScore(_newScore.Score);
		} else {
		    LoadSetting(HighscoreType.DAILY);
		}
	}
	
	/// <summary>
	/// The type only selects the path: any online type starts a request that refreshes all six
	/// online tables, so LoadSetting(ALLTIME) also refreshes DAILY. An empty stored string keeps
	/// the fresh empty local table, which is still marked loaded.
	/// </summary>
	private void LoadSetting(HighscoreType type) {
		if(type == HighscoreType.LOCAL) {
			string json = PlayerPrefs.GetString(_highscoreKey, string.Empty);
			if(!string.IsNullOrEmpty(json)) {
				_settings[(int)type] = JsonMapper.ToObject<HighscoreSetting>(json);
			}
			_settings[(int)type].Loaded = true;
		} else {
			StartCoroutine(LoadFromWWW());
		}
	}

	private IEnumerator LoadFromWWW() {
		string url = _getScoreUrl;
		url += "?appid=" + _appId;		
		url += "&level=" + 0;
		if(_newScore != null) {
			url += "&score=" + _newScore.Score;	
		} else {
			url += "&score=-1";	
		}
		
		// generate token
		MD5 md5 = new MD5CryptoServiceProvider();
		string text = _appId + secretKey;
        byte[] textToHash = Encoding.Default.GetBytes(text);
        byte[] result = md5.ComputeHash(textToHash);
        // BitConverter writes uppercase hex pairs joined by hyphens, so the bytes 0x0A and 0xFF
        // become "0A-FF".
        string hexResult = BitConverter.ToString(result);
		
		url += "&hash=" + hexResult;
		
		Debug.Log("Url: " + url);
		
		WWW web = new WWW(url);
		while (!web.isDone)
			yield return new WaitForSeconds(0.1f);
		
		Debug.LogWarning(web.text);
		// A failed request leaves the online tables as they were, but still marks them loaded.
		if(web.error == null) {
			HighscoreHelper.HighscoreSetting retrievedSetting = JsonMapper.ToObject<HighscoreHelper.HighscoreSetting>(web.text);
			// Clearing first makes each load replace the tables; without it, a second load would
			// append duplicate entries.
			_settings[(int)HighscoreType.DAILY].Entries.Clear();
			_settings[(int)HighscoreType.WEEKLY].Entries.Clear();
			_settings[(int)HighscoreType.ALLTIME].Entries.Clear();
			_settings[(int)HighscoreType.MATCH_DAILY].Entries.Clear();
			_settings[(int)HighscoreType.MATCH_WEEKLY].Entries.Clear();
			_settings[(int)HighscoreType.MATCH_ALLTIME].Entries.Clear();

			_settings[(int)HighscoreType.DAILY].Entries.AddRange(retrievedSetting.Daily);
			_settings[(int)HighscoreType.WEEKLY].Entries.AddRange(retrievedSetting.Weekly);
			_settings[(int)HighscoreType.ALLTIME].Entries.AddRange(retrievedSetting.AllTime);
			_settings[(int)HighscoreType.MATCH_DAILY].Entries.AddRange(retrievedSetting.MatchDaily);
			_settings[(int)HighscoreType.MATCH_WEEKLY].Entries.AddRange(retrievedSetting.MatchWeekly);
			_settings[(int)HighscoreType.MATCH_ALLTIME].Entries.AddRange(retrievedSetting.MatchAllTime);
		}
		
		_settings[(int)HighscoreType.DAILY].Loaded = true;
		_settings[(int)HighscoreType.WEEKLY].Loaded = true;
		_settings[(int)HighscoreType.ALLTIME].Loaded = true;
		_settings[(int)HighscoreType.MATCH_DAILY].Loaded = true;
		_settings[(int)HighscoreType.MATCH_WEEKLY].Loaded = true;
		_settings[(int)HighscoreType.MATCH_ALLTIME].Loaded = true;
		
		// The event publishes true whether or not the request succeeded.
		EventAggregator.GetEvent<HighscoresLoadedEvent>().Publish(true);
	}
	
	public void OnPromptFinishedWithText(string promptText) {
		Debug.LogWarning("OnPromptFinishedWithText");
		PlayerPrefs.SetString("HIGHSCORE_PROMPT", promptText);
		// All four handlers are removed, including the alert ones bound to this same method, so
		// one prompt records one score and repeated prompts do not stack subscriptions. The name
		// is saved first so that the next prompt offers it as the default.
		EtceteraAndroidManager.alertButtonClickedEvent -= OnPromptFinishedWithText;
        EtceteraAndroidManager.alertCancelledEvent -= OnPromptCancelled;
		EtceteraAndroidManager.promptFinishedWithTextEvent -= OnPromptFinishedWithText;
		EtceteraAndroidManager.promptCancelledEvent -= OnPromptCancelled;
		AddScore(promptText, _score);
	}
	
	public void OnPromptCancelled() {
		Debug.LogWarning("OnPromptCancelled");
		EtceteraAndroidManager.alertButtonClickedEvent -= OnPromptFinishedWithText;
        EtceteraAndroidManager.alertCancelledEvent -= OnPromptCancelled;
		EtceteraAndroidManager.promptFinishedWithTextEvent -= OnPromptFinishedWithText;
		EtceteraAndroidManager.promptCancelledEvent -= OnPromptCancelled;
		// A cancelled prompt still records the score, with an empty name.
		AddScore(string.Empty, _score);
	}	
	
	public void AddScore(int score) {
		// The score is kept in a field because the prompt handlers receive only text.
		_score = score;
		string promptText = PlayerPrefs.GetString("HIGHSCORE_PROMPT", string.Empty);
		EtceteraAndroidManager.alertButtonClickedEvent += OnPromptFinishedWithText;
		EtceteraAndroidManager.alertCancelledEvent += OnPromptCancelled;
		EtceteraAndroidManager.promptFinishedWithTextEvent += OnPromptFinishedWithText;
		EtceteraAndroidManager.promptCancelledEvent += OnPromptCancelled;
        EtceteraAndroid.showAlertPrompt(
                                        Language.Get("ADD_HIGHSCORE_TITLE"), 
                                        Language.Get("ADD_HIGHSCORE_MESSAGE"), 
                                        Language.Get("ADD_HIGHSCORE_PROMPT.HINT"), 
                                        promptText, 
                                        Language.Get("ADD_HIGHSCORE"), 
                                        Language.Get("WITHOUT_NAME"));
	}

	private bool AddScore(string name, int score) {
		Debug.LogWarning("AddScore: " + name + " : " + score);
		
		_newScore = new HighscoreEntry {Name = name, Score = score};


		// The prompt handlers discard the returned result of the local insert. Saving and
		// publishing before the upload lets views refresh from the local table without waiting for
		// the server.
		bool bestScore = _settings[(int)HighscoreType.LOCAL].AddNewScore(name, score);
		SaveLocalSettings();
		
        EventAggregator.GetEvent<HighscoresLoadedEvent>().Publish(true);	
		StartCoroutine(AddWWWScore(name, score));
		return bestScore;
	}
	
	private IEnumerator AddWWWScore(string name, int score) {
		string url = _addScoreUrl;
		url += "?appid=" + _appId;		
		// A null name is sent as empty text, escaped for the query string.
		url += "&name=" + WWW.EscapeURL(name ?? string.Empty);		
		url += "&score=" + score;			
		url += "&level=" + _level;			
		url += "&devicetype=" + (int)DeviceType.ANDROID;
		
		
		// generate token
		MD5 md5 = new MD5CryptoServiceProvider();
		// The token covers name, score and key joined as text, so a name of Ann with score 120
		// hashes "Ann120" followed by the key.
		string text = name + score + secretKey;
        byte[] textToHash = Encoding.Default.GetBytes(text);
        byte[] result = md5.ComputeHash(textToHash);
        string hexResult = BitConverter.ToString(result);
		
		url += "&hash=" + hexResult;
		
		
		WWW web = new WWW(url);
		while (!web.isDone)
			yield return new WaitForSeconds(0.1f);
				
		
		// The response is not read. Once the request completes, the online tables reload, and the
		// query now carries the score just stored in _newScore.
		LoadSetting(HighscoreType.ALLTIME);
		
	}
	
	private void SaveLocalSettings() {
		string json = JsonMapper.ToJson(_settings[(int)HighscoreType.LOCAL]);
		
		PlayerPrefs.SetString(_highscoreKey, json);
	}

	public int GetHighscore() {
		List<HighscoreEntry> localEntry = _settings[(int)HighscoreType.LOCAL].Entries;
		return localEntry.Any() ? localEntry.Max(x => x.Score) : 0;
	}

	public bool GetScore(HighscoreType type, out HighscoreSetting setting, out HighscoreEntry myNewScore) {
		myNewScore = _newScore;
		setting = _settings[(int)type];
		// Both out values are set even before loading finishes; the return value says whether the
		// table can be shown.
		return setting.Loaded;
	}
}
