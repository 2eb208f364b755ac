// Stands in for the store's billing plug-in: it lists the coin packs at their prices and takes no payment, so every purchase fails.
using System.Collections.Generic;
using System.Globalization;

public class Store
{
	// The store the game buys from; only tests put a paying one here.
	public static Store Current = new Store();

	public Dictionary<eIAP_Item, string> GetPrices()
	{
		Dictionary<eIAP_Item, string> prices = new Dictionary<eIAP_Item, string>();
		foreach (IAPPackage pack in IAPPackage.iapPackages)
		{
			if (pack.RealValue > 0)
			{
				prices[pack.ID] = "$" + pack.RealValue.ToString("0.00", CultureInfo.InvariantCulture);
			}
		}
		return prices;
	}

	// Returns null when the item is paid, else why it is not.
	public virtual string Purchase(eIAP_Item item)
	{
		return "The store took no payment for " + item;
	}
}
