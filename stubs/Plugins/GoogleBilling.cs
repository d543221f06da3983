// Plain stand-in for the Google billing plug-in's data types that IAP.cs names. Billing is off in this edition:
// nothing creates a purchase.
public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
}
