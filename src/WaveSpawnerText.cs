/*
 * Spawns from a text script in which each line reads "time:index": seconds since reset, and an
 * index into _enemies. Awake parses the script once, and each update adds frame time and spawns
 * every line whose time has passed, in file order.
 */
using UnityEngine;
using System;
using System.Globalization;

[System.Serializable]
public class WaveSpawnerText : BaseWaveSpawner
{
    public GameObject[] _enemies;
    public TextAsset _text;
    private float[] _spawnTimes;
    private int[] _enemyIndex;
    private float _timer;
    private int _lastSpawnIndex = 0;

    public override void Awake()
    {
        base.Awake();

        ParseSpawnTimes();
    }

    private void ParseSpawnTimes()
    {
        // Parsing happens only once; Reset rewinds playback without re-reading the text.
        if (_spawnTimes == null)
        {
            // Lines are split on either line-ending character, so any platform's files split.
            var strings = _text.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            _spawnTimes = new float[strings.Length];
            _enemyIndex = new int[strings.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                var parts = strings[i].Split(new char[] { ':' });
                // The line "2.5:1" gives time 2.5 and _enemies[1]. The invariant culture means '.'
                // is always the decimal separator.
                _spawnTimes[i] = float.Parse(parts[0], CultureInfo.InvariantCulture);
                _enemyIndex[i] = int.Parse(parts[1], CultureInfo.InvariantCulture);
            }
        }
    }

    public override void UpdateSpawner(float seconds, GameManager manager)
    {
        // Once every line has spawned, the update does nothing until Reset.
        if (_lastSpawnIndex == _spawnTimes.Length)
            return;

        _timer += Time.deltaTime;
        // Several enemies may spawn in one frame. Lines must be ordered by time, because playback
        // stops at the first line not yet due.
        while (_lastSpawnIndex < _spawnTimes.Length && _spawnTimes[_lastSpawnIndex] < _timer)
        {
            Vector3 spawningPos;
            Quaternion rot;
            manager.GetNextEnemyPosition(out spawningPos, out rot);
            manager.SpawnEnemy(_enemies[_enemyIndex[_lastSpawnIndex]], spawningPos, rot);
            _lastSpawnIndex++;
        }
    }

    public override void Reset()
    {
        _timer = 0;
        _lastSpawnIndex = 0;
    }

    public override int GetTotalEnemyCount()
    {
        return _spawnTimes.Length;
    }
}
