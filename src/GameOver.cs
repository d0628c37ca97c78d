/*
 * Game-over panel that starts its money label animation with the current balance once the show
 * animation finishes, and stops that animation when hidden.
 */
using UnityEngine;

public class GameOver : Panel
{
    [Space(20)]
    public MoneyLabel money;

    protected override void Awake ()
    {
        base.Awake ();
    }

    protected override void FinishForward ()
    {
        base.FinishForward ();
        money.startAnim (Common.Instance.money);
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
