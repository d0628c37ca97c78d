/*
 * Shop panel that behaves like any Panel but also stops its money label animation when hidden.
 */
using UnityEngine;

public class ShopPanel : Panel
{
    [Space (20)]
    public MoneyLabel money;

    protected override void Awake ()
    {
        base.Awake ();
    }

    public override void Show ()
    {
        base.Show ();
    }

    public override void Hide ()
    {
        base.Hide ();
        money.Stop ();
    }
}
