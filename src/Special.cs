/*
 * Base for shop items. While enabled, each new level start dims the buy button and fades the
 * sprite to half alpha when CanBuy is false, and subclasses supply CanBuy and Buy.
 */
using UnityEngine;
using System;

public abstract class Special : MonoBehaviour
{
    public ButtonBehaviour _buyButton;
    public SpriteRenderer _sprite;

    public virtual void OnEnable()
    {
        EventAggregator.GetEvent<GameManager.NewLevelStartingEvent>().Subscribe(OnNewLevelStarting);
    }

    public abstract bool CanBuy();

    /// <summary>
    /// Subclasses also call this with 0 after a purchase to refresh the button; the level value is
    /// not used.
    /// </summary>
    public virtual void OnNewLevelStarting(int level)
    {
        _buyButton.SetInactive(!CanBuy());
        var col = _sprite.color;
        col.a = CanBuy() ? 1.0f : 0.5f;
        _sprite.color = col;
    }

    public virtual void OnDisable()
    {
        EventAggregator.GetEvent<GameManager.NewLevelStartingEvent>().Unsubscribe(OnNewLevelStarting);
    }

    public abstract void Buy();
}
