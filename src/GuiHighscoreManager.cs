/*
 * Drives a highscore table made of a fixed set of row widgets. Awake finds the
 * HighscoreManagerBehaviour, blanks every row and turns match mode on only when the static new
 * score is set. Every view passes through ShowScore, which tints the tab labels, hides the rows,
 * records the requested type and asks the manager for that list. If the list is not loaded yet,
 * the loading indicator stays up. HighscoresLoadedEvent, subscribed only while the component is
 * enabled, later re-runs ShowScore with the stored type, and ToggleBestOrMatch flips match mode
 * and redraws the same way.
 */
using UnityEngine;
using HighscoreHelper;
using System.Linq;

public class GuiHighscoreManager : MonoBehaviour
{
    public GameObject _stillLoading;
    public GameObject _noEntries;

    private HighscoreManagerBehaviour _manager;

    /// <summary>
    /// The last type that was asked for, before it is mapped to a match variant; the load event and
    /// the toggle redraw from it.
    /// </summary>
    private HighscoreManagerBehaviour.HighscoreType _type;

    /// <summary>
    /// When true, the DAILY, WEEKLY and ALLTIME requests are served from their MATCH_ lists.
    /// </summary>
    private bool _match = true;
    public TextMesh _bestOrMatchText;
    public GameObject _bestOrMatchObject;
    public Color _selectedColor;
    public Color _idleColor;
    public TextMesh _localScore;
    public TextMesh _dailyScore;
    public TextMesh _weeklyScore;
    public TextMesh _alltimeScore;

    public GuiHighscoreEntry[] _entries;

    public void Awake()
    {
        _manager = FindObjectOfType(typeof(HighscoreManagerBehaviour)) as HighscoreManagerBehaviour;
        _noEntries.SetActive(false);
        _stillLoading.SetActive(true);
        // The toggle and match mode both depend on the static new score, so without a fresh score
        // the plain lists are shown and the toggle stays hidden.
        _bestOrMatchText.gameObject.SetActive(HighscoreManagerBehaviour._newScore != null);
        _match = HighscoreManagerBehaviour._newScore != null;

        foreach (var entry in _entries)
            entry.SetEntry(null, false);
        _bestOrMatchObject.SetActive(HighscoreManagerBehaviour._newScore != null);
        _bestOrMatchText.text = _match ? "Match" : "Best";
    }

    public void OnEnable()
    {
        EventAggregator.GetEvent<HighscoreManagerBehaviour.HighscoresLoadedEvent>().Subscribe(OnHighscoresLoaded);
    }

    public void OnDisable()
    {
        EventAggregator.GetEvent<HighscoreManagerBehaviour.HighscoresLoadedEvent>().Unsubscribe(OnHighscoresLoaded);
    }

    /// <summary>
    /// The flag is ignored; the table is simply redrawn for the last requested type.
    /// </summary>
    public void OnHighscoresLoaded(bool val)
    {
        ShowScore(_type);
    }

    public void Start()
    {
        ShowLocal();
    }

    public void ShowScore(HighscoreManagerBehaviour.HighscoreType type)
    {
        HighscoreEntry newScore;
        // Each tab label is optional and is skipped when unassigned. A tab shows as selected for
        // both its plain type and its MATCH_ type.
        if (_localScore != null)
        {
            _localScore.color = (type == HighscoreManagerBehaviour.HighscoreType.LOCAL ? _selectedColor : _idleColor);
        }
        if (_dailyScore != null)
        {
            _dailyScore.color = ((type == HighscoreManagerBehaviour.HighscoreType.DAILY || type == HighscoreManagerBehaviour.HighscoreType.MATCH_DAILY) ? _selectedColor : _idleColor);
        }
        if (_weeklyScore != null)
        {
            _weeklyScore.color = ((type == HighscoreManagerBehaviour.HighscoreType.WEEKLY || type == HighscoreManagerBehaviour.HighscoreType.MATCH_WEEKLY) ? _selectedColor : _idleColor);
        }
        if (_alltimeScore != null)
        {
            _alltimeScore.color = ((type == HighscoreManagerBehaviour.HighscoreType.ALLTIME || type == HighscoreManagerBehaviour.HighscoreType.MATCH_ALLTIME) ? _selectedColor : _idleColor);
        }

        _noEntries.SetActive(false);
        for (int i = 0; i < _entries.Length; i++)
        {
            _entries[i].gameObject.SetActive(false);
        }
        // This is stored before the remapping below, so toggling match mode re-maps from the plain
        // type.
        _type = type;
        HighscoreSetting scores;

        // LOCAL has no match variant and is passed through unchanged.
        if (type == HighscoreManagerBehaviour.HighscoreType.DAILY && _match)
            type = HighscoreManagerBehaviour.HighscoreType.MATCH_DAILY;
        else if (type == HighscoreManagerBehaviour.HighscoreType.WEEKLY && _match)
            type = HighscoreManagerBehaviour.HighscoreType.MATCH_WEEKLY;
        else if (type == HighscoreManagerBehaviour.HighscoreType.ALLTIME && _match)
            type = HighscoreManagerBehaviour.HighscoreType.MATCH_ALLTIME;

        // A false result means the list is not loaded yet. The rows stay hidden and the loading
        // indicator is shown until the load event triggers a redraw.
        if (_manager.GetScore(type, out scores, out newScore))
        {
            _stillLoading.SetActive(false);
            if (scores.Entries.Count == 0)
            {
                _noEntries.SetActive(true);
            }
            else
            {                
                var entries = scores.Entries.ToList();
                // The local list is sorted by score, highest first, and renumbered from 0. Place
                // is written on the entry objects themselves, because ToList copies only the list.
                if (_type == HighscoreManagerBehaviour.HighscoreType.LOCAL)
                {
                    entries = entries.OrderByDescending(x => x.Score).ToList();
                    int i = 0;
                    entries.ForEach(x => x.Place = i++);
                }
                // If the player's own entry would fall below the last row, the window scrolls so
                // it lands on the last row. For example, with 10 rows and the own entry at index
                // 14, 14 - 9 = 5 entries are skipped and it appears in row 9.
                if (newScore != null)
                {
                    // The own entry is matched by name and score, and the first match is used.
                    var ownEntry = entries.FirstOrDefault(entry => newScore.Name == entry.Name && newScore.Score == entry.Score);
                    if (ownEntry != null && entries.IndexOf(ownEntry) > (_entries.Count() - 1))
                    {
                        entries = entries.Skip((entries.IndexOf(ownEntry)) - (_entries.Count() - 1)).ToList();
                    }
                }
                for (int i = 0; i < Mathf.Min(_entries.Count(), entries.Count); i++)
                {
                    if (i < scores.Entries.Count)
                    {
                        var entry = entries[i];
                        _entries[i].gameObject.SetActive(true);
                        bool isNewScore = false;
                        if (newScore != null)
                        {
                            // Every row whose name and score equal the new score is highlighted,
                            // not only the one found above.
                            isNewScore = (newScore.Name == entry.Name && newScore.Score == entry.Score);
                        }
                        _entries[i].SetEntry(entry, isNewScore);
                    }
                    else
                    {
                        _entries[i].SetEntry(null, false);
                    }                    
                }
            }
        }
        else
        {
            _stillLoading.SetActive(true);
            _noEntries.SetActive(false);
        }
    }

    public void ShowLocal()
    {
        ShowScore(HighscoreManagerBehaviour.HighscoreType.LOCAL);
    }

    public void ShowDaily()
    {
        ShowScore(HighscoreManagerBehaviour.HighscoreType.DAILY);
    }

    public void ShowWeekly()
    {
        ShowScore(HighscoreManagerBehaviour.HighscoreType.WEEKLY);
    }

    public void ShowAllTime()
    {
        ShowScore(HighscoreManagerBehaviour.HighscoreType.ALLTIME);
    }

    public void AddTestScore()
    {
    }

    public void ToggleBestOrMatch()
    {
        // The stored _type is redrawn, so the same tab is shown from the other list.
        _match = !_match;
        _bestOrMatchText.text = _match ? "Match" : "Best";
        ShowScore(_type);
    }
}
