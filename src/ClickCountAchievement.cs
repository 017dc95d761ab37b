/*
 * Counts clicks from ClickedEvent, whether or not an enemy was hit, and fulfills once the count
 * reaches _clickCount. The running count is kept in PlayerPrefs under _keyInternal. It is loaded
 * in Awake and saved on fulfillment, on disable and on reset, so progress survives restarts.
 */
using System;
using UnityEngine;

[Serializable]
public class ClickCountAchievement : Achievement {

    private int _currentClickCount;
    public string _keyInternal = "ACHIEVEMENT_CLICK_COUNT";
    public float _clickCount = 100;

    public override void Awake()
    {
        base.Awake();
        _currentClickCount = PlayerPrefs.GetInt(_keyInternal, 0);
    }

    public override void Update()
    {
        if(this.IsFulfilled())
        {
            return;
        }
    }

    public void OnClick(bool enemyHit)
    {
        // Once fulfilled, further clicks are ignored and the stored count stops changing.
        if (this.IsFulfilled())
        {
            return;
        }

        _currentClickCount++;
        if (_currentClickCount >= _clickCount)
        {
            this.SetFulfilled(true);
            PlayerPrefs.SetInt(_keyInternal, _currentClickCount);
        }

    }
    
    public override void OnEnable()
    {
        EventAggregator.GetEvent<ClickedEvent>().Subscribe(OnClick);
    }

    public override void OnDisable()
    {
        EventAggregator.GetEvent<ClickedEvent>().Unsubscribe(OnClick);
        PlayerPrefs.SetInt(_keyInternal, _currentClickCount);
    }

    public override void Reset()
    {
        base.Reset();
        _currentClickCount = 0;
        PlayerPrefs.SetInt(_keyInternal, _currentClickCount);
    }

}
