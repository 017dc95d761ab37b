/*
 * Shop item for a single-use lightning strike. Buying it after popup confirmation costs _cost
 * points and reveals the use button. Using it plays a sound, hides the button, and hits each
 * minion that does not hurt the player on hit, at most twice, with an effect at each. It then
 * clears _bought so the strike can be bought again.
 */
using UnityEngine;
using System;

public class SpecialLightning : Special
{
    /// <summary>
    /// True while a bought charge is unused; it blocks buying a second one.
    /// </summary>
    public bool _bought;
    public GameObject _useLightningButton;
    public GameObject _effect;
    public int _cost = 20000;
    public AudioClip _sfx;

    public override bool CanBuy()
    {
        var manager = FindObjectOfType(typeof(GameManager)) as GameManager;
        if (manager.GetScore() < _cost)
            return false;
        if (_bought)
            return false;
        return true;
    }

    public void Awake()
    {
        // The use button stays hidden until a charge is bought.
        if (!_bought) _useLightningButton.SetActive(false);
    }

    public void BuyLightning()
    {
        Buy();
    }

    private void OnBuyLightning(bool result)
    {
        if (result)
        {
            _useLightningButton.SetActive(true);
            var manager = FindObjectOfType(typeof(GameManager)) as GameManager;
            manager.AddScore(-_cost, Vector3.zero, false);
            _bought = true;
            // Refreshes the shop button, which is now dimmed because _bought is set.
            OnNewLevelStarting(0);
        }
    }

    public override void Buy()
    {
        var popupDef = new PopupDialogBehaviour.PopupStructure();
        popupDef.Header = Language.Get("SHOP");
        popupDef.Details = Language.Get("DO_YOU_WANT_TO_BUY_LIGHTNING").Replace("000", _cost.ToString());
        popupDef.NoButton = Language.Get("NO");
        popupDef.YesButton = Language.Get("YES");
        popupDef.Callback = OnBuyLightning;
        EventAggregator.GetEvent<PopupDialogBehaviour.ShowPopupEvent>().Publish(popupDef);
    }

    public void UseLightning()
    {
        if (!_bought)
            return;
        MiniSoundManager.PlayClip(_sfx, VolumeController.ControllerType.SOUND, false, false);
        _useLightningButton.SetActive(false);

        var minions = FindObjectsOfType<MinionController>();
        foreach (var minion in minions)
        {
            var behaviour = minion.GetComponent<BaseTopToBottomBehaviour>();
            // Minions flagged to hurt the player on hit are left alone. For the others, lifePoints
            // 5 gives 2 hits and lifePoints 1 gives 1 hit.
            if (behaviour._hurtPlayerOnHit)
                continue;
            Instantiate(_effect, behaviour.transform.position, Quaternion.identity);
            //How much hits does it need to die, e.g. never more than 2
            for (int i = 0; i < Math.Min(2, behaviour._lifePoints); i++)
                minion.OnHit(minion.transform.position);
        }
        // Clearing the flag lets CanBuy succeed again; the buy button is re-evaluated on the next
        // level start.
        _bought = false;
    }
}
