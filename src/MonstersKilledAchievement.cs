/*
 * Counts enemy kills reported through EnemyKilledEvent and keeps the count in PlayerPrefs under
 * _keyInternal. The achievement is fulfilled once the count reaches _monsterCount.
 */
using UnityEngine;
using System;

[Serializable]
public class MonstersKilledAchievement : Achievement
{
    private int _currentMonstersKilled;
    public string _keyInternal = "ACHIEVEMENT_MONSTERS_KILLED";
    public float _monsterCount = 100f;

    override public void Awake()
    {
        base.Awake();

        // GetInt gives 0 when no count has been saved yet.
        _currentMonstersKilled = PlayerPrefs.GetInt(_keyInternal);
    }

    public override void Update()
    {
        if (IsFulfilled())
        {
            return;
        }
    }

    public void OnEnemyKilled(BaseMinionBehaviour minion)
    {
        // Kills made after fulfilment are not counted.
        if (IsFulfilled())
        {
            return;
        }

        _currentMonstersKilled++;

        // With 100 the achievement is fulfilled on the 100th kill.
        if (_currentMonstersKilled >= _monsterCount)
        {
            SetFulfilled(true);
            PlayerPrefs.SetInt(_keyInternal, _currentMonstersKilled);
        }
    }

    public override void Reset()
    {
        base.Reset();

        _currentMonstersKilled = 0;
        // Reset clears both the count in memory and the saved count.
        PlayerPrefs.SetInt(_keyInternal, _currentMonstersKilled);
    }

    public override void OnEnable()
    {
        EventAggregator.GetEvent<EnemyKilledEvent>().Subscribe(OnEnemyKilled);
    }

    public override void OnDisable()
    {
        EventAggregator.GetEvent<EnemyKilledEvent>().Unsubscribe(OnEnemyKilled);

        // Saving on disable keeps kills that have not yet reached the threshold.
        PlayerPrefs.SetInt(_keyInternal, _currentMonstersKilled);
    }
}
