/*
 * Defines the spawners that GameManager ticks each frame during PLAYING and asks for a total enemy
 * count to decide when a wave ends. DirectionRandomSpawner spawns a fixed number of enemies at a
 * fixed interval, choosing each type by weight. DirectionScriptedSpawner replays a text schedule
 * of delays, enemy types, entries, exits and positions, with speech bubbles timed in between.
 * TestEnemyDefinitionSpawnerOnDemand spawns an enemy chosen by button press. Every spawned enemy
 * that has IWalkToExit is given an exit, and the random and scripted spawners also set up
 * TurnToCenterBehaviour.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class BaseWaveSpawner : WaveDefinition
{
  public override void UpdateSpawner(float seconds,
    GameManager manager)
  {
    base.UpdateSpawner(seconds, manager);
  }

  public override void Reset()
  {
    base.Reset();
  }

  public override int GetTotalEnemyCount()
  {
    return base.GetTotalEnemyCount();
  }

  /// <summary>
  /// Returns a random point on the bottom face of the collider box, taken in the box's local frame
  /// and rotated into the world, along with the box's rotation. With size (2,1,4) and scale 1, the
  /// half extents are (1,0.5,2), so x lies in -1 to 1, y is -0.5 and z lies in -2 to 2.
  /// </summary>
  public void GetRandomSpawnPosition(
    BoxCollider spawnArea,
    out Vector3 pos,
    out Quaternion rot)
  {
    rot = spawnArea.transform.rotation;
    Vector3 center = spawnArea.transform.position;


    // Half of size times scale: the collider's half extents in world units.
    Vector3 extents = 0.5f * new Vector3(
      spawnArea.size.x * spawnArea.transform.localScale.x,
      spawnArea.size.y * spawnArea.transform.localScale.y,
      spawnArea.size.z * spawnArea.transform.localScale.z);

    Vector3 offset = new Vector3(
      UnityEngine.Random.Range(-extents.x, extents.x),
      -extents.y,
      UnityEngine.Random.Range(-extents.z, extents.z));

    pos = center + spawnArea.transform.rotation * offset;
  }
}

[System.Serializable]
public class DirectionRandomSpawner : BaseWaveSpawner
{
  /// <summary>
  /// Weights are relative and need not sum to 100. Weights of 1 and 3 give a 25 and 75 percent
  /// split.
  /// </summary>
  public RandomSpawnerEntry[] _entries;
  public int _maxEnemyCount;
  public float _spawnTime;
  /// <summary>
  /// The number of enemies spawned per wave. It is also returned as the wave's total.
  /// </summary>
  public int _totalEnemyCount;
  public Vector3 _spawnDirection;
  public int _maxLimitOfLimited = 2;

  private int _spawnedEnemyCount;
  private float _timer;
  private float _totalPercentage;
  private Quaternion _startDirection;

  public override void Awake()
  {
    base.Awake();
    
    _spawnDirection.Normalize();
    _startDirection = Quaternion.LookRotation(_spawnDirection);
  }

  public override void StartWave()
  {
    base.StartWave();

    _timer = 0;
    _spawnedEnemyCount = 0;
  }

  public override void UpdateSpawner(
   float seconds,
   GameManager manager)
  {
    // The weight sum is computed once and cached, with 0 meaning not yet computed. If every weight
    // is zero, no entry is ever chosen.
    if (_totalPercentage == 0)
    {
      for (int i = 0; i < _entries.Length; i++)
      {
        _totalPercentage += _entries[i]._percentage;
      }
    }

    _timer -= Time.deltaTime;

    // _timer starts at 0, so the first enemy appears on the first tick. Adding _spawnTime instead
    // of assigning it keeps the average interval steady despite frame jitter, with at most one
    // spawn per frame.
    if (_timer < 0 && _spawnedEnemyCount < _totalEnemyCount)
    {
      _timer += _spawnTime;
      _spawnedEnemyCount++;

      // Walks the running sum of weights. With weights 20, 30 and 50 and r = 42, the sums are 20
      // and then 50, and 42 < 50 picks the second entry.
      float r = UnityEngine.Random.Range(0, _totalPercentage);
      float total = 0;
      for (int i = 0; i < _entries.Length; i++)
      {
        total += _entries[i]._percentage;
        if (r < total)
        {
          Vector3 pos;
          Quaternion rot;
          manager.GetNextEnemyPosition(out pos, out rot);

          // The final position and rotation come from the bottom face of a randomly chosen entry
          // collider.
          BoxCollider spawnArea = GetRandomEntry();
          GetRandomSpawnPosition(spawnArea, out pos, out rot);

          GameObject enemy = manager.SpawnEnemy(_entries[i]._enemy, pos, rot);

          IWalkToExit enemyExitBehaviour = (IWalkToExit) enemy.GetComponent(typeof(IWalkToExit));
          if (enemyExitBehaviour != null)
          {
            enemyExitBehaviour.SetExit(GetRandomExit().transform.position); 
          }

          TurnToCenterBehaviour turnToCenterBehaviour = enemy.GetComponent<TurnToCenterBehaviour>();
          if (turnToCenterBehaviour != null)
          {
            turnToCenterBehaviour.SetupTargetDistance(enemy.transform.position);
          }

          break;
        }
      }
    }
  }

  public override void Reset()
  {
    _timer = 0;
    _spawnedEnemyCount = 0;
  }

  public override int GetTotalEnemyCount()
  {
    return _totalEnemyCount;
  }
}

[System.Serializable]
public class DirectionScriptedSpawner : BaseWaveSpawner
{
  public ScriptedEnemyDefinitions _enemies;
  /// <summary>
  /// Schedule lines have the form delay;enemyIndex;entryIndex;exitIndex;x:y:z, with floats parsed
  /// in the invariant culture. Lines containing '#' or '//' or shorter than 4 characters are not
  /// spawns. A line starting with '//' is a speech bubble's Language key.
  /// </summary>
  public TextAsset _text;

  /// <summary>
  /// Parallel arrays with one slot per spawn line, in file order.
  /// </summary>
  private float[] _spawnTimes;
  private int[] _enemyIndex;
  private int[] _spawnEntries;
  private int[] _exitEntries;
  private Vector3[] _spawnPositions;

  private float _timer;
  private float _totalTimer;
  private int _lastSpawnIndex;

  private Quaternion _startDirection;

  public Vector3 _spawnDirection;

  /// <summary>
  /// Each bubble's time is the sum of the delays of the spawn lines above it in the file.
  /// </summary>
  public List<float> _speechBubblesTimes;
  public List<string> _speechBubblesTexts;
  private int _lastSpeechBubble = 0;

  public override void Awake()
  {
    base.Awake();

    _spawnDirection.Normalize();
    _startDirection = Quaternion.LookRotation(_spawnDirection);

    // Parsing happens once. UpdateSpawner parses only if the arrays are still unset.
    ParseSpawnTimes();
  }

  public override void StartWave()
  {
    base.StartWave();

    _lastSpawnIndex = 0;
    _timer = 0;
    _totalTimer = 0;
    _lastSpeechBubble = 0;
  }

  private void ParseSpawnTimes()
  {
    // Later calls do nothing, so bubbles are never added twice.
    if (_spawnTimes == null)
    {
      // Splits on either line-ending character, so any platform's files split.
      string[] tokens = _text.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
      List<string> filteredTokens = tokens.Where<string>(x => x.Contains("#") == false && x.Contains("//") == false && string.IsNullOrEmpty(x) == false && x.Length >= 4).ToList();
      int count = filteredTokens.Count<string>();
      _spawnTimes = new float[count];
      _enemyIndex = new int[count];
      _spawnPositions = new Vector3[count];
      _spawnEntries = new int[count];
      _exitEntries = new int[count];

      BoxCollider firstEntry = GetRandomEntry();
      Vector3 center = firstEntry.bounds.center;
      Vector3 extents = firstEntry.bounds.extents;

      int index = 0;
      for (int i = 0; i < filteredTokens.Count; i++)
      {
        string token = filteredTokens[i];
        string[] points = token.Split(';');
        // For example, 1.5;2;0;1;0.5:-1:0 spawns enemy 2 from entry 0 toward exit 1, 1.5 seconds
        // after the previous spawn, halfway out along x on the bottom face.
        _spawnTimes[index] = float.Parse(points[0], CultureInfo.InvariantCulture);
        _enemyIndex[index] = int.Parse(points[1]);
        _spawnEntries[index] = int.Parse(points[2]);
        _exitEntries[index] = int.Parse(points[3]);
        string pos = points[4];

        string[] posParts = pos.Split(':');
        float x = float.Parse(posParts[0], CultureInfo.InvariantCulture);
        float y = float.Parse(posParts[1], CultureInfo.InvariantCulture);
        float z = float.Parse(posParts[2], CultureInfo.InvariantCulture);

        Vector3 spawnPosition = new Vector3(x, y, z);
        _spawnPositions[index] = spawnPosition;

        index++;
      }

      float totalTime = 0f;

      // Walks every line in its original order so that each bubble gets the running total of the
      // spawn delays before it. With delays 2 and 3 followed by //HELLO, the bubble fires at 5
      // seconds.
      foreach (string line in tokens)
      {
        if (line.Contains("#") == false && line.Contains("//") == false && string.IsNullOrEmpty(line) == false && line.Length >= 4)
        {
          string[] points = line.Split(';');
          totalTime += float.Parse(points[0], CultureInfo.InvariantCulture);
        }

        if (line.StartsWith("//"))
        {
          string bubbleText = line.Substring(2);
          _speechBubblesTexts.Add(bubbleText);
          _speechBubblesTimes.Add(totalTime);
        }
      }
    }
  }

  public override void UpdateSpawner(
    float seconds,
    GameManager manager)
  {
    if (_spawnTimes == null)
    {
      ParseSpawnTimes();
    }

    // Once every line has spawned, nothing more happens, including any bubbles timed after the
    // last spawn.
    if (_lastSpawnIndex == _spawnTimes.Length)
    {
      return;
    }

    _timer += Time.deltaTime;
    _totalTimer += Time.deltaTime;


    for (int i = _lastSpeechBubble; i < _speechBubblesTexts.Count; i++)
    {
      // A bubble fires in the frame whose total time crosses its time: the previous total is below
      // it and the current total is at or past it. A bubble at 5 fires in the frame that goes from
      // 4.98 to 5.01.
      if (_totalTimer - Time.deltaTime < _speechBubblesTimes[i] &&
        _totalTimer >= _speechBubblesTimes[i])
      {
        EventAggregator.GetEvent<SpeechBubbleBehaviour.ShowBubbleEvent>().Publish(Language.Get(_speechBubblesTexts[i].Trim()));
        _lastSpeechBubble = i;
      }
    }

    // Delays are relative to the previous spawn. Subtracting the delay keeps the leftover time, so
    // zero delays spawn several enemies in one frame.
    while (_lastSpawnIndex < _spawnTimes.Length &&
      _spawnTimes[_lastSpawnIndex] <= _timer)
    {
      Vector3 pos;
      Quaternion rot;
      int idx = _lastSpawnIndex; 
      _timer -= _spawnTimes[idx];
      _lastSpawnIndex++;
      manager.GetNextEnemyPosition(out pos, out rot);

      // The scripted x, y and z scale the entry's half extents, so -1 to 1 spans the box. With
      // half extents (2,0.5,3), (0.5,-1,0) gives an offset of (1,-0.5,0).
      pos = _spawnPositions[idx];
      BoxCollider spawnArea = GetEntry(_spawnEntries[idx]);

      Vector3 center = spawnArea.transform.position;
      Vector3 extents = 0.5f * new Vector3(
        spawnArea.size.x * spawnArea.transform.localScale.x,
        spawnArea.size.y * spawnArea.transform.localScale.y,
        spawnArea.size.z * spawnArea.transform.localScale.z);

      Vector3 offset = new Vector3(pos.x * extents.x, pos.y * extents.y, pos.z * extents.z);

      pos = center + spawnArea.transform.rotation * offset;
      rot = spawnArea.transform.rotation;

      GameObject enemy = manager.SpawnEnemy(_enemies._enemies[_enemyIndex[idx]], pos, rot);
      IWalkToExit enemyExitBehaviour = (IWalkToExit)enemy.GetComponent(typeof(IWalkToExit));
      if (enemyExitBehaviour != null)
      {
        enemyExitBehaviour.SetExit(GetExit(_exitEntries[idx]).transform.position); 
      }

      TurnToCenterBehaviour turnToCenterBehaviour = enemy.GetComponent<TurnToCenterBehaviour>();
      if (turnToCenterBehaviour != null)
      {
        turnToCenterBehaviour.SetupTargetDistance(enemy.transform.position);
      }
    }
  }

  public override void Reset()
  {
    _timer = 0;
    _lastSpawnIndex = 0;
    _totalTimer = 0;
    _lastSpeechBubble = 0;
  }

  /// <summary>
  /// Depends on ParseSpawnTimes having run, which Awake does.
  /// </summary>
  public override int GetTotalEnemyCount()
  {
    return _spawnTimes.Length;
  }
}



/// <summary>
/// Spawns an enemy picked on a GUI from the definitions list, one per button press, at a random
/// bottom-face point of entry 0.
/// </summary>
public class TestEnemyDefinitionSpawnerOnDemand : BaseWaveSpawner
{
  public ScriptedEnemyDefinitions _enemies;

  private int _currentEntry;
  private bool _isRunning;
  private GameManager _manager;

  public override void Awake()
  {
    base.Awake();
  }

  public override void StartWave()
  {
    base.StartWave();

    _isRunning = true;
  }

  public override void UpdateSpawner(
    float seconds,
    GameManager manager)
  {
    // Stored so OnGUI's Create button can spawn through the manager, which OnGUI is not given.
    _manager = manager;
    base.UpdateSpawner(seconds, manager);
  }

  private void SpawnEnemyFromIndex(int index, GameManager manager)
  {
    Vector3 pos;
    Quaternion rot;
    manager.GetNextEnemyPosition(out pos, out rot);
    BoxCollider spawnArea = GetEntry(0);

    rot = spawnArea.transform.rotation;
    Vector3 center = spawnArea.transform.position;


    Vector3 extents = 0.5f * new Vector3(
      spawnArea.size.x * spawnArea.transform.localScale.x,
      spawnArea.size.y * spawnArea.transform.localScale.y,
      spawnArea.size.z * spawnArea.transform.localScale.z);

    Vector3 offset = new Vector3(
      UnityEngine.Random.Range(-extents.x, extents.x),
      -extents.y,
      UnityEngine.Random.Range(-extents.z, extents.z));

    pos = center + spawnArea.transform.rotation * offset;

    GameObject enemy = manager.SpawnEnemy(_enemies._enemies[index], pos, rot);
    IWalkToExit enemyExitBehaviour = (IWalkToExit) enemy.GetComponent(typeof(IWalkToExit));
    if (enemyExitBehaviour != null)
    {
      enemyExitBehaviour.SetExit(GetRandomExit().transform.position);
    } 
  }

  public override int GetTotalEnemyCount()
  {
    // A fixed 999, so the wave ends by count only after 999 counted enemies or an F5 press.
    return 999;
  }

  public void OnGUI()
  {
    if (_isRunning == false)
    {
      return;
    }

    Matrix4x4 originalMatrix = GUI.matrix;

    // rescale GUI
    float aspectRatioScale = Screen.width / 320.0f;
    // Scales the GUI to a virtual width of 320. A 960 pixel wide screen draws everything at 3
    // times size.
    GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(aspectRatioScale, aspectRatioScale, aspectRatioScale));

    string enemy = string.Empty;
    if (_enemies._enemies[_currentEntry] != null)
    {
      enemy = _enemies._enemies[_currentEntry].name;
    }
    GUI.Label(new Rect(10, 60, 200, 80), "EnemyIndex: " + _currentEntry +
      "|" + enemy);
    if (GUI.Button(new Rect(10, 120, 40, 40), "<"))
    {
      // Adding the length before the modulo wraps from index 0 to the last entry instead of going
      // negative.
      _currentEntry = (_currentEntry - 1 + _enemies._enemies.Length) % _enemies._enemies.Length;
    }
    if (GUI.Button(new Rect(50, 120, 40, 40), ">"))
    {
      _currentEntry = (_currentEntry + 1) % _enemies._enemies.Length;
    }
    if (GUI.Button(new Rect(90, 120, 120, 40), "Create"))
    {
      SpawnEnemyFromIndex(_currentEntry, _manager);
    }

    // Restores the matrix so that other GUI drawing is not scaled.
    GUI.matrix = originalMatrix;
  }
}
