/*
 * Fulfills after _clickCount consecutive clicks that hit an enemy, listening on ClickedEvent while
 * enabled. The streak lives only in memory and starts at 0 in Awake, so it does not carry across
 * restarts.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyHitInRowAchievement : Achievement
{

    private int _currentClickCount;
    public float _clickCount = 10;

    public override void Awake()
    {
        base.Awake();
        _currentClickCount = 0;
    }

    public override void Update()
    {
        if (this.IsFulfilled())
        {
            return;
        }
    }

    public void OnClick(bool enemyHit)
    {
        if (this.IsFulfilled())
        {
            return;
        }

        if (enemyHit)
        {
            _currentClickCount++;
        }
        else
        {
            // Any miss restarts the streak: with _clickCount 10, nine hits followed by a miss
            // leave it at 0, and ten more hits are needed.
            _currentClickCount = 0;
        }
        if (_currentClickCount >= _clickCount)
        {
            this.SetFulfilled(true);
        }

    }

    public override void OnEnable()
    {
        EventAggregator.GetEvent<ClickedEvent>().Subscribe(OnClick);
    }

    public override void OnDisable()
    {
        EventAggregator.GetEvent<ClickedEvent>().Unsubscribe(OnClick);
    }

    public override void Reset()
    {
        base.Reset();
        _currentClickCount = 0;
    }

}
