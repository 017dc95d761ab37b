/*
 * Shop item that sells one extra life for _cost score points. Buy only publishes a yes/no popup,
 * and a yes adds the life, updates the HUD, deducts the cost and refreshes the button.
 */
using UnityEngine;
using System;

public class SpecialAddLife : Special
{
    public int _cost = 10000;

    public override bool CanBuy()
    {
        var manager = FindObjectOfType(typeof(GameManager)) as GameManager;
        if (manager.GetScore() < _cost)
            return false;
        // No sale once the life count has reached or passed the maximum.
        if (manager._liveCount >= manager._maxLifes)
            return false;
        return true;
    }

    public void BuyAddLife()
    {
        Buy();
    }

    public override void Buy()
    {
        var popupDef = new PopupDialogBehaviour.PopupStructure();
        popupDef.Header = Language.Get("SHOP");
        // The "000" in the localized text is replaced with the cost, so the default reads 10000.
        popupDef.Details = Language.Get("DO_YOU_WANT_TO_BUY_EXTRA_LIFE").Replace("000", _cost.ToString());
        popupDef.NoButton = Language.Get("NO");
        popupDef.YesButton = Language.Get("YES");
        popupDef.Callback = OnBuyExtraLife;
        EventAggregator.GetEvent<PopupDialogBehaviour.ShowPopupEvent>().Publish(popupDef);
    }

    private void OnBuyExtraLife(bool result)
    {
        if (result)
        {
            var manager = FindObjectOfType(typeof(GameManager)) as GameManager;
            manager._liveCount++;
            var hud = FindObjectOfType(typeof(HudManager)) as HudManager;
            hud.SetLifes(manager._liveCount);
            // Adding a negative score deducts the price; the life is granted first so the HUD
            // shows the new count.
            manager.AddScore(-_cost, Vector3.zero, false);
            OnNewLevelStarting(0);
        }
    }
}
