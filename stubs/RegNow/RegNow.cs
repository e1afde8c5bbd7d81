/*
 * Stand-in for the reseller's RegNow class, which gives the buy-link of the reseller a copy came
 * from. This copy came from no reseller, so the buy URL is empty and Photo keeps its own licence
 * page.
 */

/// <summary>
/// The reseller's buy-link.
/// </summary>
public class RegNow
{
	/// <summary>
	/// Address of the reseller's order page; empty when there is none.
	/// </summary>
	public string RegNowBuyURL = "";
}
