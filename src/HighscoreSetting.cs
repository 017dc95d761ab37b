using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HighscoreSetting
{
    /// <summary>
    /// Not serialized; reloaded tables start false.
    /// </summary>
    [NonSerialized]
    bool _loaded;

    List<HighscoreEntry> _entries = new List<HighscoreEntry>();

    public bool Loaded
    {
        get { return _loaded; }
        set { _loaded = value; }
    }

    public List<HighscoreEntry> Entries
    {
        get { return _entries; }
        set { _entries = value; }
    }

    public bool AddNewScore(string name, int score)
    {
        HighscoreEntry entryToAdd = new HighscoreEntry();
        entryToAdd.Name = name;
        entryToAdd.Score = score;
        entryToAdd.Time = DateTime.Now;

        int counter = 0;
        foreach (HighscoreEntry entry in _entries)
        {
            // Keeps descending order, best first; ties place the new entry before equal scores.
            if (entry.Score <= score)
                break;
            counter++;
        }

        _entries.Insert(counter, entryToAdd);

        for (int i = 0; i < _entries.Count; i++)
        {
            // Places are zero-based, in index order.
            _entries[i].Place = i;
        }

        // Compares scores, so true whenever the best score equals the new one.
        if (_entries[0].Score == entryToAdd.Score)
            return true;
        else
            return false;
    }
}
