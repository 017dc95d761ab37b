/*
 * Base for wave spawners that holds a wave's presentation settings. Awake takes the entry and exit
 * descriptions from the background's BackgroundDescription and scales their percentages to sum to
 * 1. GetRandomEntry and GetRandomExit then pick by cumulative weight, and the virtual hooks
 * default to doing nothing or returning 0.
 */
using UnityEngine;
using System.Linq;

public class WaveDefinition : MonoBehaviour
{
    public bool _bossMode;
    public AudioClip _startOneShot;
    public AudioClip _music;
    public GameObject _background;
    public string _title;
    protected EntryDescription[] _entriesDescriptions;
    protected EntryDescription[] _exitDescriptions;

    public virtual void StartWave()
    {
    }

    public virtual void Awake()
    {
        // _background must carry a BackgroundDescription before Awake runs.
        var bgDesc = _background.GetComponent<BackgroundDescription>();
        //Initiliaze all entry descriptions
        _entriesDescriptions = bgDesc._descEntries;
        _exitDescriptions = bgDesc._descExits;

        //Make entries in percent
        float totalPercentageEntries = 0;
        // Weights 2, 1, 1 become 0.5, 0.25, 0.25. If every weight is 0, each becomes NaN and the
        // random pickers fall through to the last element.
        _entriesDescriptions.ToList().ForEach(x => totalPercentageEntries += x._percentage);
        _entriesDescriptions.ToList().ForEach(x => x._percentage /= totalPercentageEntries);

        float totalPercentageExits = 0;
        _exitDescriptions.ToList().ForEach(x => totalPercentageExits += x._percentage);
        _exitDescriptions.ToList().ForEach(x => x._percentage /= totalPercentageExits);
    }

    //gets a random entry defined by the spawner
    public BoxCollider GetRandomEntry()
    {
        // Random.Range with floats includes both 0 and 1.
        float rnd = UnityEngine.Random.Range(0f, 1f);
        float acc = 0;
        for (int x = 0; x < _entriesDescriptions.Length; x++)
        {
            acc += _entriesDescriptions[x]._percentage;
            // With cumulative sums 0.5, 0.75, 1.0, a roll of 0.6 picks the second element.
            if (acc >= rnd)
                return _entriesDescriptions[x]._spawningPoint;
        }
        // This is reached when rounding leaves the sum just below the roll, or when the weights
        // are NaN.
        return _entriesDescriptions[_entriesDescriptions.Length - 1]._spawningPoint;
    }

    //gets a random exit defined by the spawner
    public BoxCollider GetRandomExit()
    {
        float rnd = UnityEngine.Random.Range(0f, 1f);
        float acc = 0;
        for (int x = 0; x < _exitDescriptions.Length; x++)
        {
            acc += _exitDescriptions[x]._percentage;
            if (acc >= rnd)
                return _exitDescriptions[x]._spawningPoint;
        }
        return _exitDescriptions[_exitDescriptions.Length - 1]._spawningPoint;
    }

    /// <summary>
    /// The index is not checked and must be valid.
    /// </summary>
    public BoxCollider GetEntry(int index)
    {
        return _entriesDescriptions[index]._spawningPoint;
    }

    public BoxCollider GetExit(int index)
    {
        return _exitDescriptions[index]._spawningPoint;
    }

    public virtual void UpdateSpawner(float seconds, GameManager manager)
    {
    }

    public virtual void Reset()
    {
    }

    public virtual int GetTotalEnemyCount()
    {
        return 0;
    }
}
