/*
 * Two serializable data shapes: Highscore, a flat score record, and HighscoreSetting, which holds
 * one HighscoreEntry list per time span, both plain and match.
 */
using System;
using System.Collections.Generic;

namespace HighscoreHelper
{
    [Serializable]
    public class Highscore
    {
        public int Id { get; set; }
        public string Name { get; set; }        
        public int Score { get; set; }
        public int Level { get; set; }
        public int DeviceType { get; set; }
        public string AppId { get; set; }
        public string Timestamp { get; set; }
        /// <summary>
        /// Place is a string here, unlike the int Place on HighscoreEntry.
        /// </summary>
        public string Place { get; set; }
    }

    [Serializable]
    class HighscoreSetting
    {
        public List<HighscoreEntry> Daily { get; set; }
        public List<HighscoreEntry> Weekly { get; set; }
        public List<HighscoreEntry> AllTime { get; set; }
        public List<HighscoreEntry> MatchDaily { get; set; }
        public List<HighscoreEntry> MatchWeekly { get; set; }
        public List<HighscoreEntry> MatchAllTime { get; set; }
    }
}
