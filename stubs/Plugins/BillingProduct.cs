// Stand-in for the billing plugin's product record, written for this project for the game's
// PurchaseManager.
/// <summary>
/// A product as the store lists it.
/// </summary>
public class BillingProduct
{
	public string id;
	/// <summary>
	/// Price as the store formats it for the player.
	/// </summary>
	public string price;
}
