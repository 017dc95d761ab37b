/*
 * Adds frame time while the achievement is unfulfilled and saves the total as a float under
 * _keyInternal. It is fulfilled once the total passes _playTimeNecessary.
 */
using UnityEngine;
using System;

[Serializable]
public class TimePlayedAchievement : Achievement
{
    private float _currentPlayTime;
    public string _keyInternal = "ACHIEVEMENT_TIME_PLAYED";
    public float _playTimeNecessary = 100f;

    override public void Awake()
    {
        base.Awake();

        // GetFloat gives 0 when nothing has been saved yet.
        _currentPlayTime = PlayerPrefs.GetFloat(_keyInternal);
    }

    public override void Update()
    {
        if (IsFulfilled())
        {
            return;
        }
        _currentPlayTime += Time.deltaTime;

        // The comparison is strict, so with 100 fulfilment comes on the first frame past 100
        // seconds.
        if (_currentPlayTime > _playTimeNecessary)
        {
            SetFulfilled(true);

            PlayerPrefs.SetFloat(_keyInternal, _currentPlayTime);
        }

    }

    public override void OnDisable()
    {
        // Saving on disable keeps partial play time.
        PlayerPrefs.SetFloat(_keyInternal, _currentPlayTime);
    }

    public override void Reset()
    {
        base.Reset();

        _currentPlayTime = 0f;
        PlayerPrefs.SetFloat(_keyInternal, _currentPlayTime);
    }
}
