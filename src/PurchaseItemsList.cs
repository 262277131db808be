using System.Collections.Generic;

/// <summary>
/// The store's packs as saved in Store/StoreItems.JSON, in the order of the store's items.
/// </summary>
[System.Serializable]
public class PurchaseItemsList
{
	public List<PurchaseItem> PurchaseData = new List<PurchaseItem>();
}
