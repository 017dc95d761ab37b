/*
 * Serializable record for one highscore row, holding its place, time, score and name as plain
 * properties with backing fields and no checks.
 */
using System;

[Serializable]
public class HighscoreEntry
{
    /// <summary>
    /// Zero-based. GuiHighscoreEntry displays it plus one, and GuiHighscoreManager renumbers local
    /// lists starting from 0.
    /// </summary>
    private int _place;    
    /// <summary>
    /// Starts as the default DateTime, which is DateTime.MinValue, until it is set.
    /// </summary>
    private DateTime _time = new DateTime();
    private int _score;
    private string _name;

    public int Place
    {
        get
        {
            return _place;
        }
        set
        {
            _place = value;
        } 
    }
    
    public DateTime Time
    {
        get
        {
            return _time;
        }
        set
        {
            _time = value;
        }
    }
    
    public int Score
    {
         get
         {
            return _score;
         }
         set
         {
            _score = value;
         }
    }

    /// <summary>
    /// Gets or sets the name. Maximum of 15 Characteres.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
         get
         {
            return _name;
         }
         set
         {
            _name = value;
         }
    }
}
