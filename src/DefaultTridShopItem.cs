/*
 * Shop item that always reports itself activated and ignores attempts to change that.
 */
using UnityEngine;


public class DefaultTridShopItem : TridShopItem
{
    protected override bool OnGetIsActivated()
    {
        return true;
    }

    protected override void OnSetIsActivated(bool pIsActivated)
    {
    }
}
