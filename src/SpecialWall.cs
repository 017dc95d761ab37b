/*
 * Shop item for a barrier that absorbs three minion contacts. After a confirmed purchase, Update
 * runs every frame while it is bought. A minion whose collider bounds intersect the wall's, and
 * that neither hurts the player on hit nor is dead, is hit up to twice, gets a death effect and
 * sound, and uses up one contact. At zero contacts the barrier turns off and can be bought again.
 */
using UnityEngine;
using System;

public class SpecialWall : Special
{
    public bool _bought;
    public GameObject _effect;
    public GameObject _deathEffect;
    public int _cost = 20000;
    public Collider _collider;
    public AudioClip _sfx;

    /// <summary>
    /// Remaining contacts before the wall turns off.
    /// </summary>
    private int _hits;

    public override bool CanBuy()
    {
        var manager = FindObjectOfType(typeof(GameManager)) as GameManager;
        if (manager.GetScore() < _cost)
            return false;
        if (_bought)
            return false;
        return true;
    }

    public void BuyWall()
    {
        Buy();
    }

    private void OnBuyWall(bool result)
    {
        if (!result)
            return;
        var manager = FindObjectOfType(typeof(GameManager)) as GameManager;
        manager.AddScore(-_cost, Vector3.zero, false);
        // Each purchase allows 3 contacts.
        _hits = 3;
        _bought = true;
        _effect.SetActive(true);
        OnNewLevelStarting(0);
    }

    public override void Buy()
    {
        var popupDef = new PopupDialogBehaviour.PopupStructure();
        popupDef.Header = Language.Get("SHOP");
        popupDef.Details = Language.Get("DO_YOU_WANT_TO_BUY_WALL").Replace("000", _cost.ToString());
        popupDef.NoButton = Language.Get("NO");
        popupDef.YesButton = Language.Get("YES");
        popupDef.Callback = OnBuyWall;
        EventAggregator.GetEvent<PopupDialogBehaviour.ShowPopupEvent>().Publish(popupDef);

    }

    public void Awake()
    {
    }

    /// <summary>
    /// Only the bounds overlap is tested; the position argument is not used.
    /// </summary>
    public bool IsOutside(Bounds bounds, Vector3 position)
    {
        return !_collider.bounds.Intersects(bounds);
    }

    public void Update()
    {
        if (!_bought)
            return;
        //We close when a no-damage minion cross the line
        var minions = FindObjectsOfType<MinionController>();
        foreach (var minion in minions)
        {
            // This test runs every frame. A minion that survives two hits while still overlapping
            // is counted again on the next frame.
            if (IsOutside(minion.GetComponent<Collider>().bounds, minion.transform.position))
                continue;
            var behaviour = minion.GetComponent<BaseTopToBottomBehaviour>();
            // The dead check stops a minion that was already killed from spending another contact.
            if (behaviour._hurtPlayerOnHit || behaviour.IsDead())
                continue;
            //How much hits does it need to die, e.g. never more than 2
            for (int i = 0; i < Math.Min(2, behaviour._lifePoints); i++)
                minion.OnHit(minion.transform.position);

            Instantiate(_deathEffect, minion.transform.position, Quaternion.identity);
            MiniSoundManager.PlayClip(_sfx, VolumeController.ControllerType.SOUND, false, false);

            // One contact is used per qualifying minion, so 3 minions use up a fresh wall.
            _hits--;
            if (_hits <= 0)
            {
                _bought = false;
                _effect.SetActive(false);
            }
        }
    }
}
