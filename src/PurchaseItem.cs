/// <summary>
/// A product the store offers, with its price as the store shows it.
/// </summary>
public class PurchaseItem
{
	public string id;
	public string formattedPrice;
}
