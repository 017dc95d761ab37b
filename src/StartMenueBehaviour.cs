using UnityEngine;

public class StartMenueBehaviour : MonoBehaviour
{
	public const string LAST_FINISHED_LEVEL = "LAST_FINISHED_LEVEL";
	public const string CURRENT_LEVEL = "CURRENT_LEVEL";
	public const string CURRENT_SCORE = "CURRENT_SCORE";
	public const string CURRENT_LIFES = "CURRENT_LIFES";

	public string _gameLevelName;

	private int _currentHelpScreen = 0;

	public Transform _highscoreScreen;
	public Transform _achievementScreen;

	public Transform _howToScreen1;
	public Transform _howToScreen2;
	public Transform _howToScreen3;

	private Vector3 _startPos;

	public string _moreGamesIphone;
	public string _moreGamesAndroid;
	public string _moreGamesOther;

	public string _highscoreLevel;

	public GameObject[] _checkPointButtons;
    private const string _highscoreID = "SETTINGS_HIGHSCORE_KEY";
	public GameObject _checkpointMenu;

	public GameObject _startButton;
	public GameObject _checkPointStartButton1;
	public GameObject _checkPointStartButton2;

	public GameObject _startOrResume;
	public TextMesh _resumeText;

	private int _testStartLevel = 0;

	private static bool _started = false;

	void Awake()
	{


		if (_startOrResume != null)
		{
			_startOrResume.SetActive(false);
		}

		GameManager._resumeGame = false;
		int currentLevel = PlayerPrefs.GetInt(CURRENT_LEVEL);

		if (_resumeText != null)
		{
			_resumeText.text = Language.Get(_resumeText.text) + " (" + currentLevel + ")";
		}

	}

	// Use this for initialization
	void Start()
	{
		if (!_started)
		{  
			EventAggregator.GetEvent<GameStartedEvent>().Publish(0);


		}

		_started = true;


		_startPos = Camera.main.transform.position;

		int lastFinishedLevel = PlayerPrefs.GetInt(LAST_FINISHED_LEVEL, 0);
		if (lastFinishedLevel >= 5 && _startButton != null)
		{
			_startButton.SetActive(false);
			_checkPointStartButton1.SetActive(true);
			_checkPointStartButton2.SetActive(true);
		}
	}

	

	public void OnStartGame()
	{
        HighscoreManagerBehaviour._newScore = null;
		int currentLevel = PlayerPrefs.GetInt(CURRENT_LEVEL);
		if (currentLevel <= 1)
		{
			GameManager._testStartLevel = 1;
			GameManager._respawnScore = -1;
			GameManager._resumeGame = false;

			EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
            HighscoreManagerBehaviour._newScore = null;
			Application.LoadLevel(_gameLevelName);
		}
		else
		{
			_startOrResume.SetActive(! _startOrResume.activeSelf);
		}
	}

	public void OnStartNewGame()
	{
        HighscoreManagerBehaviour._newScore = null;
		GameManager._testStartLevel = 1;
		GameManager._respawnScore = -1;
		GameManager._resumeGame = false;
		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
        HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void OnResume()
	{
        HighscoreManagerBehaviour._newScore = null;
		GameManager._resumeGame = true;
		GameManager._respawnScore = -1;

		int currentLevel = PlayerPrefs.GetInt(CURRENT_LEVEL);
		GameManager._testStartLevel = currentLevel;

		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
        HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(_checkpointMenu.activeSelf)
			{
				_checkpointMenu.SetActive(false);
			}
			else if(_startOrResume.activeSelf)
			{
				_startOrResume.SetActive(false);
			}
			else
			{
				if(Camera.main.transform.position == _startPos)
				{
					Application.Quit();
				}
				else
				{
					OnBackToMenu();
				}
			}
		}
	}

	public void OnOpenCheckpoints()
	{
		if(_checkpointMenu.activeSelf)
		{
			_checkpointMenu.SetActive(false);
		}
		else
		{
			_checkpointMenu.SetActive(true);

			int lastFinishedLevel = PlayerPrefs.GetInt(LAST_FINISHED_LEVEL, 0);


			// hide all waarp buttons
			for(int i = 0; i < _checkPointButtons.Length; i++)
			{
				_checkPointButtons[i].SetActive(false);
			}

			if (lastFinishedLevel >=  5) _checkPointButtons[0].SetActive(true);
			if (lastFinishedLevel >= 10) _checkPointButtons[1].SetActive(true);
			if (lastFinishedLevel >= 15) _checkPointButtons[2].SetActive(true);
			if (lastFinishedLevel >= 20) _checkPointButtons[3].SetActive(true);
			if (lastFinishedLevel >= 25) _checkPointButtons[4].SetActive(true);
			if (lastFinishedLevel >= 30) _checkPointButtons[5].SetActive(true);
			if (lastFinishedLevel >= 35) _checkPointButtons[6].SetActive(true);
			if (lastFinishedLevel >= 40) _checkPointButtons[7].SetActive(true);
		}
	}

	public void OnStartCheckpoint1()
	{
		GameManager._testStartLevel = 5;

		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
        HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void OnStartCheckpoint2()
	{
		GameManager._testStartLevel = 10;
		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
        HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void OnStartCheckpoint3()
	{
		GameManager._testStartLevel = 15;
		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
        HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void OnStartCheckpoint4()
	{
		GameManager._testStartLevel = 20;
		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
        HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void OnStartCheckpoint5()
	{
		GameManager._testStartLevel = 25;
		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
        HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void OnStartCheckpoint6()
	{
		GameManager._testStartLevel = 30;
		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
        HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void OnStartCheckpoint7()
	{
		GameManager._testStartLevel = 35;
		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
		HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void OnStartCheckpoint8()
	{
		GameManager._testStartLevel = 40;
		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
		HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_gameLevelName);
	}

	public void OnExitCheckpoints()
	{
		_checkpointMenu.SetActive(false);
		_startOrResume.SetActive(false);
	}

	private void MoveCameraToPosition(Vector3 pos)
	{
		Vector3 tmpPos = pos;
		tmpPos.z = Camera.main.transform.position.z;
		Camera.main.transform.position = tmpPos;
	}

	public void OnShowHighscore()
	{
		HighscoreManagerBehaviour._newScore = null;
		Application.LoadLevel(_highscoreLevel);
	}

	public void OnBackToMenu()
	{
		MoveCameraToPosition(_startPos);
	}

	public void OnShowAchievements()
	{
		MoveCameraToPosition(_achievementScreen.position);
	}

	public void OnShowHowTo1()
	{
		MoveCameraToPosition(_howToScreen1.position);
	}

	public void OnShowHowTo2()
	{
		MoveCameraToPosition(_howToScreen2.position);
	}

	public void OnShowHowTo3()
	{
		MoveCameraToPosition(_howToScreen3.position);
	}

	public void OnShowMore()
	{
	#if UNITY_ANDROID
		Application.OpenURL(_moreGamesAndroid);
	#elif UNITY_IPHONE
		Application.OpenURL(_moreGamesIphone);
	#else
		Application.OpenURL(_moreGamesOther);
	#endif
	}

	public void OnLoadStartMenu()
	{
		HighscoreManagerBehaviour._newScore = null;
		EtceteraAndroid.showProgressDialog("Loading Game", "Please wait....");
		Application.LoadLevel(0);
	}

	public void OnGUI()
	{
	}
}
