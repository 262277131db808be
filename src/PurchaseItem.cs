/// <summary>
/// One store pack: id 1 is the all-packs item; selectedMiniGame is the game a bought pack starts,
/// NONE for the packs that start none.
/// </summary>
[System.Serializable]
public class PurchaseItem
{
	public int id;
	public string productID;
	public string packName;
	public string packCost;
	public bool isPurchase;
	public ECHARACTER_TYPES selectedMiniGame;
}
