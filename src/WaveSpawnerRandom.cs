/*
 * Spawns _totalEnemyCount enemies, at most one per frame, one every _spawnTime seconds, choosing
 * each enemy at random by its entry's weight and placing it where the GameManager says.
 */
using UnityEngine;

/// <summary>
/// Defines the parameters for each enemy and a general celing for the enemies to
/// be spawned.
/// </summary>
[System.Serializable]
public class WaveSpawnerRandom : BaseWaveSpawner
{
    public RandomSpawnerEntry[] _entries;    
    public int _maxEnemyCount; 
    public int _maxLimitOfLimited = 2;
    public float _spawnTime;
    public int _totalEnemyCount;

    private int _spawnedEnemyCount;
    private float _timer;
    private float _totalPercentage;

    public override void UpdateSpawner(float seconds, GameManager manager)
    {
        // The total is computed on the first update; if all weights are 0 it stays 0 and is summed
        // again each frame.
        if (_totalPercentage == 0)
        {
            foreach (var entry in _entries)
            {
                _totalPercentage += entry._percentage;
            }
        }
        _timer -= Time.deltaTime;
        // The timer starts at 0, so the first enemy spawns on the first update.
        if (_timer < 0 && _spawnedEnemyCount < _totalEnemyCount)
        {
            // Adding the interval keeps the overshoot, so the spacing does not drift.
            _timer += _spawnTime;
            _spawnedEnemyCount++;
            // With weights 3 and 1, a roll of 2.5 picks the first entry and 3.5 picks the second.
            var rndEntry = UnityEngine.Random.Range(0, _totalPercentage);
            var acc = 0.0f;

            for (int i = 0; i < _entries.Length; i++)
            {
                acc += _entries[i]._percentage;
                if (rndEntry < acc)
                {
                    Vector3 spawningPosition;
                    Quaternion rotation;
                    manager.GetNextEnemyPosition(out spawningPosition, out rotation);
                    manager.SpawnEnemy(_entries[i]._enemy, spawningPosition, rotation);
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
