/*
 * Pages through the manager's achievements using a grid of bar copies made once in Awake from the
 * prototype. SetupAchievements fills the slots from a start index, hides the surplus slots, and
 * updates the page buttons and page numbers. The next and previous handlers move the start index
 * by one full page and refill.
 */
using UnityEngine;

public class AchievementList : MonoBehaviour
{
    private AchievementManager _manager;
    public AchievementBar _achievementPrototype;
    private Vector3 _startPosition;
    public int _currentAchievementIndex;
    public float _yDistance = 10;
    public int _achievementsPerPage = 5;
    public int _achievementColumnsPerPage = 1;
    public float _columnWidth = 10;
    public GameObject _btPrev;
    public GameObject _btNext;

    public TextMesh _totalPageNumber;
    public TextMesh _currentPageNumber;

    private AchievementBar[] _achievements;

    public void Awake()
    {
        _startPosition = transform.position;
        _manager = FindObjectOfType<AchievementManager>();

        // Slot count is rows times columns, and slot index i + h * rows keeps each column's rows
        // together. With 5 rows and 2 columns, slot 7 is column 1, row 2.
        _achievements = new AchievementBar[_achievementsPerPage * _achievementColumnsPerPage];

        for (int h = 0; h < _achievementColumnsPerPage; h++)
        {
            for (int i = 0; i < _achievementsPerPage; i++)
            {
                // Each row is offset by _yDistance and each column by _columnWidth from the list's
                // own position, so with the defaults column 1, row 2 lands at +10, +20.
                Vector3 newposition = _startPosition + new Vector3(_columnWidth * h, _yDistance * i, 0);
                GameObject achievementBar =
                   (GameObject)Instantiate(_achievementPrototype.gameObject, newposition, Quaternion.identity);
                _achievements[i + h * _achievementsPerPage] = achievementBar.GetComponent<AchievementBar>();
                // Copies start hidden; SetupAchievements activates only those that have an
                // achievement to show.
                achievementBar.SetActive(false);
            }
        }
    }

    public void Start()
    {
        // Unity runs every Awake in the scene before any Start, so the manager's list is built
        // before the first page is filled.
        this.SetupAchievements(0);
    }

    public void SetupAchievements(int startIndex)
    {
        _currentAchievementIndex = startIndex;

        System.Collections.Generic.List<Achievement> achievements = _manager.GetAchievements();

        // Tracks the last achievement shown, since the page number is derived from it. It stays 0
        // when the page shows nothing.
        int lastIndex = 0;
        for (int i = 0; i < _achievements.Length; i++)
        {
            int achievementIndex = i + startIndex;
            if (achievementIndex >= achievements.Count)
            {
                _achievements[i].gameObject.SetActive(false);
            }
            else
            {
                Achievement achievement = achievements[achievementIndex];
                _achievements[i].gameObject.SetActive(true); 
                
                _achievements[i].SetupAchievementBar(achievement._icon, achievement._header, achievement._text, achievement.IsFulfilled());
                lastIndex = achievementIndex;
            }
        }

        // Ceiling division: 12 achievements with 5 slots give (12 + 4) / 5 = 3 pages, and 0
        // achievements give 0.
        int pageCount = (_manager.GetAchievements().Count + _achievements.Length - 1) / _achievements.Length;

        _btPrev.SetActive(startIndex > 0);
        // Worked case for 12 achievements and 5 slots: start 5 shows items 5 to 9, and lastIndex 9
        // gives page 9 / 5 + 1 = 2 of 3. Next stays visible since 1 < 2.
        _btNext.SetActive(lastIndex / _achievements.Length < pageCount - 1);

        _totalPageNumber.text = pageCount.ToString();
        _currentPageNumber.text = ((lastIndex / _achievements.Length) + 1).ToString();
    }

    public void OnShowNext()
    {
        // Refuses to move when one more page would pass the achievement count.
        if (_currentAchievementIndex + this._achievements.Length > _manager.GetAchievements().Count)
        {
            return;
        }
        this._currentAchievementIndex += this._achievements.Length;
        this.SetupAchievements(_currentAchievementIndex);
    }

    public void OnShowPrevious()
    {
        if (_currentAchievementIndex <= 0)
        {
            return;
        }
        // Moves back one full page; SetupAchievements then recomputes the buttons and page numbers
        // from the new start.
        this._currentAchievementIndex -= this._achievements.Length;
        this.SetupAchievements(_currentAchievementIndex);
    }
}
