/*
 * Runs one game session from start through level transitions to game over or victory. Awake picks
 * the starting wave and score from the static handoff fields or PlayerPrefs. Start launches
 * ShowIntermediate, which saves progress, prepares the next wave, waits for OnStartLevel and then
 * enters PLAYING. While in PLAYING, Update ticks the current WaveDefinition and starts the next
 * intermediate or the victory sequence once the counted enemies reach the wave's total. Spawners
 * and enemies call back through SpawnEnemy, DestroyEnemy, AddScore and LooseLife, which update the
 * shared wave, score, lives and state.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour 
{
  /// <summary>
  /// _state starts as START, the default value, until ShowIntermediate sets INTERMEDIATE. Update
  /// ticks the spawner only while it is PLAYING.
  /// </summary>
  public enum State
  {
    START,
    INTERMEDIATE,
    PLAYING,
    DEAD,
    GAME_WON
  }

  public GameObject _coinPrototype;
  public float _extraLifeEvery = 10000;
  /// <summary>
  /// Score threshold for the next extra life. Each time it is passed it rises by _extraLifeEvery,
  /// so with 10000 the thresholds go 10000, 20000, 30000.
  /// </summary>
  public float _nextExtraLife = 10000;
  /// <summary>
  /// Compared against Random.value in the range 0 to 1, so 0.1 drops a coin on about one kill in
  /// ten.
  /// </summary>
  public float _chanceToGetCoin = 0.1f;

  public GameObject _sonarPrototype;

  public GameObject _scorePrototype;
  public int _maxLifes = 7;
  public bool _debugMode = false;
  /// <summary>
  /// Score cost of a respawn. OnDeadRespawn subtracts it, and the lose screen is told whether the
  /// score is above it.
  /// </summary>
  public int _pointsToRespawn = 99999;

  /// <summary>
  /// Can drop to -1 on game over. The HUD is always given the value clamped at 0.
  /// </summary>
  public int _liveCount;
  /// <summary>
  /// Index into _waves. Awake stores one less than the wave to play because ShowIntermediate
  /// increments it before calling SetWave.
  /// </summary>
  public int _wave;
  private int _score;

  public float _showScoreTime;
  private float _lastRespawn;
  private bool _bossPause;
  private bool _gameWon;


  public float _timePauseBeforeIntermediate = 1.1f;
  public float _timePauseForSound = 1.5f;
  public float _timePause08 = .8f;
  public float _timePausePlayOneshots = .25f;
  public float _timeDead = 1.8f;
  public float _timeGameWon = 3f;

  public float _showUntilTime;

  public AudioClip _sndClick;
  public AudioClip _sndExtraLife;
  public AudioClip _musicGameWon;
  public AudioClip _sndLevelWon;
  public AudioClip _sndDead;

  /// <summary>
  /// Counts killed or escaped minions flagged _countAsProgress. It is reset per wave and compared
  /// with the wave's total to end the wave.
  /// </summary>
  private int _enemyKilledCount;



  /// <summary>
  /// Static so it survives a scene load. Awake reads it once and clears it, so only the next load
  /// resumes from PlayerPrefs.
  /// </summary>
  public static bool _resumeGame = false;

  private static bool _paused;
  /// <summary>
  /// Setting this also sets Time.timeScale to 0 or 1, which stops Time.deltaTime and every scaled
  /// WaitForSeconds in the coroutines below.
  /// </summary>
  public static bool Paused
  {
    get
    {
      return _paused;
    }

    set
    {
      _paused = value;
      Time.timeScale = _paused ? 0 : 1;
    }
  }



  /// <summary>
  /// Static handoffs across scene loads, with -1 meaning unset. OnDeadRespawn sets them and Awake
  /// consumes and resets them.
  /// </summary>
  public static int _testStartLevel = -1;
  public static int _respawnScore = -1;

  private State _state;
  public float _timeStart;
  public float _stateTimer;
  private bool _bossMode;
  private HudManager _hudManager;

  private GameObjectCache _objectCache;
  public BoxCollider _isInsideBorder;
  public WaveDefinition[] _waves;
  public AudioSource _music;
  public GameObject _backDrop;
  public TextMesh _debugLevelTimer;
  private float _debugLevelTime;
  /// <summary>
  /// Set by ShowIntermediate and cleared by OnStartLevel. The coroutine polls it before gameplay
  /// begins.
  /// </summary>
  private bool _waitForLevelStart;


  /// <summary>
  /// The order matters: a resumed game overrides a test start level's wave, and a respawn score
  /// overrides the resumed score.
  /// </summary>
  public void Awake()
  {
    _hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
    _objectCache = FindObjectOfType(typeof(GameObjectCache)) as GameObjectCache;

    _showUntilTime = Time.time;
    _lastRespawn = Time.time;

    if (_testStartLevel >= 0)
    {
      _wave = _testStartLevel;
      _testStartLevel = -1;
    }

    if (_resumeGame)
    {
      _wave = PlayerPrefs.GetInt("CURRENT_LEVEL", 0);
      _score = PlayerPrefs.GetInt("CURRENT_SCORE", 0);
      _liveCount = PlayerPrefs.GetInt("CURRENT_LIFES", 0);
      _resumeGame = false;
    }

    if (_respawnScore > 0)
    {
      _score = _respawnScore;
      _respawnScore = -1;
    }

    // Lives for the thresholds a resumed or respawned score has already passed were given before.
    while (_score >= _nextExtraLife)
    {
      _nextExtraLife += _extraLifeEvery;
    }

    // With a start wave of 0, _wave becomes -1 here and ShowIntermediate's increment brings it
    // back to 0.
    _wave = _wave - 1;
  }

  public void Start()
  {
    _music.Play();
    StartCoroutine("ShowIntermediate");

    _hudManager.SetLifes(_liveCount);
    _hudManager.SetLevelProgress(0);
    _hudManager.SetScore(_score);
  }

  /// <summary>
  /// Escaped and killed minions both advance progress when counted. For example, 5 counted out of a
  /// wave total of 20 shows 0.25. Only kills can drop a coin. The minion is returned to the object
  /// cache after timeBeforeRemove.
  /// </summary>
  public void DestroyEnemy(BaseMinionBehaviour minion, Vector3 hitPos, bool escaped, float timeBeforeRemove)
  {
    if (escaped)
    {
      EventAggregator.GetEvent<EnemyEscapedEvent>().Publish(minion);
    }
    else
    {
      EventAggregator.GetEvent<EnemyKilledEvent>().Publish(minion);
    }

    if (minion._countAsProgress)
    {
      _enemyKilledCount++;
      _hudManager.SetLevelProgress((float)_enemyKilledCount / _waves[_wave].GetTotalEnemyCount());
    }

    if (!escaped && Random.value < _chanceToGetCoin)
    {
      Instantiate(
        _coinPrototype,
        new Vector3(0, -0.7f, 0) + hitPos,
        Quaternion.identity);
    }

    _objectCache.DestroyObjectTimed(minion.gameObject, timeBeforeRemove);
  }

  public void CreateBloodspot(GameObject bloodSpot, Vector3 pos, Quaternion rotation)
  {
    _objectCache.GetObject(bloodSpot, pos, rotation);
  }

  /// <summary>
  /// Picks one of the border box's four sides at random, then a random point along that side at the
  /// box's center height. For side 0, x is center.x minus extents.x and z is random across the
  /// depth.
  /// </summary>
  public void GetNextEnemyPosition(out Vector3 pos, out Quaternion rot)
  {
    pos = new Vector3();
    pos.y = _isInsideBorder.bounds.center.y;
    // Integer Random.Range excludes the upper bound, so side is 0 to 3.
    int side = Random.Range(0, 4);

    Bounds wallBounds = _isInsideBorder.bounds;

    switch (side)
    {
      case 0: // LEFT
        pos.x = wallBounds.center.x - wallBounds.extents.x;
        pos.z = Random.Range(-wallBounds.extents.z, wallBounds.extents.z) + wallBounds.center.z;
        break;
      case 1: // UP
        pos.x = Random.Range(-wallBounds.extents.x, wallBounds.extents.x) + wallBounds.center.x;
        pos.z = wallBounds.center.z - wallBounds.extents.z;
        break;
      case 2: // RIGHT
        pos.x = wallBounds.center.x + wallBounds.extents.x;
        pos.z = Random.Range(-wallBounds.extents.z, wallBounds.extents.z) + wallBounds.center.z;
        break;
      case 3: // DOWN
        pos.x = Random.Range(-wallBounds.extents.x, wallBounds.extents.x) + wallBounds.center.x;
        pos.z = wallBounds.center.z + wallBounds.extents.z;
        break;
    }

    // The vector runs from the box center out to the chosen point, so the returned rotation faces
    // away from the center.
    Vector3 dif = pos - wallBounds.center;
    dif.Normalize();

    rot = Quaternion.LookRotation(dif);
  }

  public GameObject SpawnEnemy(GameObject enemy, Vector3 pos, Quaternion rot)
  {
    GameObject go = _objectCache.GetObject(enemy, pos, rot);
    // Every spawned minion is initialized with the play area's world bounds.
    go.GetComponent<BaseMinionBehaviour>().InitializeMinion(_isInsideBorder.bounds);
    return go;
  }

  /// <summary>
  /// Returns true only when the given bounds do not overlap the border box at all.
  /// </summary>
  public bool IsOutside(Bounds bounds, Vector3 position)
  {
    Bounds wallBounds = _isInsideBorder.bounds;
    bool isOK = wallBounds.Intersects(bounds);
    return !isOK;
  }


  /// <summary>
  /// Popup callback. A yes answer loads scene 0, and a no answer leaves the game as it is.
  /// </summary>
  public void OnReallyQuit(bool result)
  {
    if (result)
    {
      Application.LoadLevel(0);
    }
    else
    { }
  }

  public void Update()
  {
    // While not paused, Escape or Space opens the quit popup and skips the rest of this frame.
    if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
    {
      if (Paused == false)
      {
        PopupDialogBehaviour.PopupStructure ps = new PopupDialogBehaviour.PopupStructure();
        ps.Header = Language.Get("GAME_PAUSED");
        ps.Details = Language.Get("DO_YOU_REALLY_WANT_TO_QUIT");
        ps.NoButton = Language.Get("NO");
        ps.YesButton = Language.Get("YES");
        ps.Callback = OnReallyQuit;

        EventAggregator.GetEvent<PopupDialogBehaviour.ShowPopupEvent>().Publish(ps);
        return;
      }
    }

    if (Paused)
    {
      return;
    }

    UpdateState();

    if (_state != State.PLAYING)
    {
      return;
    }

    if (_debugLevelTimer != null)
    {
      _debugLevelTime += Time.deltaTime;
      _debugLevelTimer.text = _debugLevelTime.ToString();
    }

    _waves[_wave].UpdateSpawner(Time.deltaTime, this);

    // F5 forces a wave to count as complete. Before the last wave, StartCoroutine runs
    // ShowIntermediate up to its first yield at once, so _state is already INTERMEDIATE and this
    // branch does not run again on the next frame.
    if (_enemyKilledCount >= _waves[_wave].GetTotalEnemyCount() || Input.GetKeyDown(KeyCode.F5))
    {
      if (_wave < _waves.Length - 1)
      {
        StartCoroutine("ShowIntermediate");

        MiniSoundManager.PlayClip(_sndLevelWon, VolumeController.ControllerType.SOUND, false, false);
      }
      else
      {
        // _gameWon keeps OnGameWon from being started more than once.
        if (_gameWon == false)
        {
          _gameWon = true;
          _state = State.GAME_WON;
          StartCoroutine(OnGameWon());
        }
      }
    }

    CheckExtraLife();
  }

  /// <summary>
  /// After the scaled delay, records the final score for the high score table and announces the win
  /// with the last wave index.
  /// </summary>
  public IEnumerator OnGameWon()
  {
    yield return new WaitForSeconds(_timeGameWon);
    HighscoreManagerBehaviour._newScore = new HighscoreEntry() { Score = _score };
    _hudManager.SetGameWon();
    MiniSoundManager.PlayClip(_musicGameWon, VolumeController.ControllerType.SOUND, false, false);
    EventAggregator.GetEvent<GameWonEvent>().Publish(_wave);
  }


  public class NewLevelStartingEvent : EventBase<int>
  { }


  /// <summary>
  /// Has effect only in PLAYING. Dropping below zero lives, for example from 0 to -1, ends the
  /// game. Game over clears the saved progress, so a later resume starts from wave 0.
  /// </summary>
  public void LooseLife()
  {
    if (_state == State.DEAD)
    {
      return;
    }

    if (_state != State.PLAYING)
    {
      return;
    }

    _liveCount--;

    _hudManager.SetLifes(_liveCount < 0 ? 0 : _liveCount);
    if (_liveCount < 0)
    {
      MiniSoundManager.PlayClip(_sndDead, VolumeController.ControllerType.SOUND, false, false);
      Debug.Log("Game Over");


      PlayerPrefs.SetInt("CURRENT_LEVEL", 0);
      PlayerPrefs.SetInt("CURRENT_SCORE", 0);
      PlayerPrefs.SetInt("CURRENT_LIFES", 0);

      Debug.Log("Setting DEAD state");
      _state = State.DEAD;
      _stateTimer = _timeDead;

      HighscoreManagerBehaviour._newScore = new HighscoreEntry() { Score = _score };

      // The score must be strictly above the cost: with 99999, a score of 100000 qualifies and
      // 99999 does not.
      _hudManager.SetGameLost(_score > _pointsToRespawn);

      EventAggregator.GetEvent<GameLostEvent>().Publish(_wave);
    }
    // The pain border is shown on every accepted hit, including the fatal one.
    _hudManager.ShowPainBorders(1.5f);
  }

  public void SetWave(int wave)
  {
    // Debug mode always replays wave 0, whatever wave was asked for.
    if (_debugMode)
    {
      wave = 0;
      Debug.Log(" *** DEBUG MODE ***");
    }

    _enemyKilledCount = 0;
    _hudManager.SetLevelProgress(0);

    Debug.Log("-----------   WAVE " + wave + "   -----------");


    WaveDefinition definition = _waves[wave];

    _bossMode = definition._bossMode;

    definition.StartWave();

    if (Analytics.gua != null)
    {
      Analytics.gua.sendAppScreenHit("screen-wave " + wave);
    }
  }

  /// <summary>
  /// Runs between waves. It stores the finished wave, waits, moves to the next wave, saves
  /// progress, shows the level banner and then waits for OnStartLevel before
  /// FinishIntermediateState switches to PLAYING.
  /// </summary>
  public IEnumerator ShowIntermediate()
  {
    int level = PlayerPrefs.GetInt("LAST_FINISHED_LEVEL", 0);
    // LAST_FINISHED_LEVEL only ever increases. It is compared before the increment, so it holds
    // the wave that just ended.
    if (_wave > level)
    {
      PlayerPrefs.SetInt("LAST_FINISHED_LEVEL", _wave);
    }
    EventAggregator.GetEvent<LevelFinishedEvent>().Publish(_wave);
    _hudManager.FadeLevelObscurer(true);
    _state = State.INTERMEDIATE;

    yield return new WaitForSeconds(_timePauseBeforeIntermediate);

    Debug.LogWarning("Increasing Level by one1");
    _wave++;

    // Clamps to the last index, so a 10-wave list stays at index 9.
    if (_wave >= _waves.Length)
    {
      _wave = _waves.Length - 1;
    }

    // Saved at the start of each wave, so a resumed game replays this wave with the score and
    // lives it began with.
    PlayerPrefs.SetInt("CURRENT_LEVEL", _wave);
    PlayerPrefs.SetInt("CURRENT_SCORE", _score);
    PlayerPrefs.SetInt("CURRENT_LIFES", _liveCount);

    _enemyKilledCount = 0;
    SetWave(_wave);



    _waitForLevelStart = true;

    _hudManager.ShowStartLevel(_wave, Language.Get(_waves[_wave]._title));

    EventAggregator.GetEvent<NewLevelStartingEvent>().Publish(_wave);


    // Adds an extra delay after a boss wave or before the final wave.
    if ((_wave > 0 && _waves[_wave - 1]._bossMode) || _wave == _waves.Length - 1)
    {
      _bossPause = true;
      Debug.Log("Setting PAUSE_FOR_SOUND state");
      yield return new WaitForSeconds(_timePauseForSound);
    }

    Debug.Log("Setting PAUSE_08 state");
    yield return new WaitForSeconds(_timePause08);

    // Polls every 0.1 seconds of scaled time until OnStartLevel clears the flag.
    while (_waitForLevelStart)
    {
      yield return new WaitForSeconds(0.1f);
    }


    FinishIntermediateState();

    if (_debugLevelTimer != null)
    {
      _debugLevelTime = 0;
      _debugLevelTimer.text = _debugLevelTime.ToString();
    }


    _hudManager.FadeLevelObscurer(false);
  }

  public int GetScore()
  {
    return _score;
  }

  public void OnStartLevel()
  {
    _hudManager.HideStartLevel();
    _waitForLevelStart = false;
  }

  /// <summary>
  /// Raises at most one threshold per call. With thresholds every 10000 and a jump from 9000 to
  /// 20500, one life is given this frame and the second on the next. At _maxLifes the threshold
  /// still advances and that life is not given.
  /// </summary>
  private void CheckExtraLife()
  {
    if (_score >= _nextExtraLife)
    {
      _nextExtraLife += _extraLifeEvery;
      if (_liveCount < _maxLifes)
      {
        _liveCount++;
        _hudManager.SetLifes(_liveCount);
        _showUntilTime = Time.time + 4;

        if (_sndExtraLife != null)
        {
          MiniSoundManager.PlayClip(_sndExtraLife, VolumeController.ControllerType.SOUND, false, false);
        }

        EventAggregator.GetEvent<SpeechBubbleBehaviour.ShowBubbleEvent>().Publish(Language.Get("LIFE_EARNED"));
      }
    }
  }

  /// <summary>
  /// Counts _stateTimer down outside START and PLAYING. When it expires in DEAD, only a log message
  /// results.
  /// </summary>
  public void UpdateState()
  {
    if (_state == State.START || _state == State.PLAYING)
    {
      return;
    }

    _stateTimer -= Time.deltaTime;
    if (_stateTimer <= 0)
    {
      switch (_state)
      {
        case State.PLAYING:
          break;
        case State.DEAD:
          Debug.Log("State.DEAD ended");
          break;
      }
    }
  }

  /// <summary>
  /// Carries the current wave and the reduced score into the reloaded scene through the statics.
  /// For example, 150000 minus 99999 gives 50001. A result of 0 or less is ignored by Awake.
  /// </summary>
  public void OnDeadRespawn()
  {
    _testStartLevel = _wave;
    _respawnScore = _score - _pointsToRespawn;
    Application.LoadLevel(1);
  }

  public void OnDeadContinue()
  {
    Application.LoadLevel(2);
  }

  /// <summary>
  /// Clears pooled objects from the last wave and replaces the backdrop with the new wave's
  /// background before play resumes.
  /// </summary>
  public void FinishIntermediateState()
  {
    _objectCache.Clear();

    if (_backDrop != null)
    {
      Destroy(_backDrop);
    }

    _backDrop = (GameObject)Instantiate(
      _waves[_wave]._background,
      Vector3.zero,
      Quaternion.identity);
    // In the normal case the game enters PLAYING here and the wave's optional start sound plays.
    if (_gameWon == false)
    {
      _state = State.PLAYING;

      Debug.Log("Ending Intermediate State");
      if (_waves[_wave]._startOneShot != null)
      {
        MiniSoundManager.PlayClip(_waves[_wave]._startOneShot, VolumeController.ControllerType.SOUND, false, false);
      }
    }
    else
    {
      _liveCount = 0;
      _hudManager.SetLifes(_liveCount);
      LooseLife();
    }
  }

  /// <summary>
  /// Negative amounts are allowed and show the pain border when effects are on. With showEffect
  /// false only the total and the HUD change. Otherwise a floating score object appears one unit
  /// above position.
  /// </summary>
  public void AddScore(int score, Vector3 position, bool showEffect = true)
  {
    _score += score;
    if (score < 0 && showEffect)
    {
      _hudManager.ShowPainBorders(1.5f);
    }
    _hudManager.SetScore(_score);

    if (showEffect)
    {
      GameObject scoreObj = (GameObject)Instantiate(_scorePrototype, position + Vector3.up, Quaternion.identity);
      ScoreBehaviour sb = scoreObj.GetComponent<ScoreBehaviour>();
      sb.SetScore(score);
    }
  }

  public void ShowSonar(Vector3 pos)
  {
    // The pooled sonar takes the prototype's own rotation, not a rotation derived from pos.
    GameObject go = _objectCache.GetObject(_sonarPrototype, pos, _sonarPrototype.transform.rotation);
    SonarBehaviour sb = go.GetComponent<SonarBehaviour>();
    sb.ShowSonar(pos);
  }

  /// <summary>
  /// Shows the state and state timer only when _debugMode is set.
  /// </summary>
  public void OnGUI()
  {
    if (_debugMode == false)
    {
      return;
    }

    GUI.Label(new Rect(0, 0, 200, 30), "State: " + _state);
    GUI.Label(new Rect(0, 30, 200, 30), "StateTime: " + _stateTimer);
  }
}
