/*
 * Base for one achievement whose fulfilled flag is saved in PlayerPrefs under _key as 1 or 0 and
 * cached after the first read. The manager drives the lifecycle hooks. Subclasses track progress
 * and call SetFulfilled, which shows the manager's popup only when the flag turns on.
 */
using UnityEngine;

public abstract class Achievement
{
    public Sprite _icon;
    public string _header;
    public string _text;

    public string _key = "UNIQUE_ACHIEVEMENT_KEY";

    protected AchievementManager _manager;
    private bool? _isFulfilled;

    public virtual void Awake()
    {
        _manager = Object.FindObjectOfType<AchievementManager>();
    }

    public virtual bool IsFulfilled()
    {
        if (_isFulfilled == null)
        {
            _isFulfilled = PlayerPrefs.GetInt(_key, 0) == 1;
        }

        return _isFulfilled == true;
    }

    public virtual void Update()
    {
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }

    public virtual void SetFulfilled(bool fulfilled)
    {
        // Repeating the current value writes nothing and shows no popup.
        if (fulfilled == this.IsFulfilled())
        {
            return;
        }
        PlayerPrefs.SetInt(_key, fulfilled ? 1 : 0);
        _isFulfilled = fulfilled;

        if (fulfilled)
        {
            _manager.ShowFulfilledPopup(this);
        }
    }

    public virtual void Reset()
    {
        _isFulfilled = false;
        PlayerPrefs.SetInt(_key, 0);
    }
}
