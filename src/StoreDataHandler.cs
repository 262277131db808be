using UnityEngine;
using System.IO;
using Prime31;

/// <summary>
/// Holds the store list kept in Store/StoreItems.JSON under persistentDataPath. StoreJsonData is
/// static, so all callers share one list, and it stays null until ReadJSONData parses the file.
/// </summary>
public class StoreDataHandler{

	static StoreDataHandler instance;
    public static PurchaseItemsList StoreJsonData;
    
    public StoreDataHandler()
    {

    }
    public static StoreDataHandler sharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new StoreDataHandler();
            }
            return instance;
        }
    }

    /// <summary>
    /// Returns false when no entry has the product name mapped from the id.
    /// </summary>
    public bool IsproductPurchased(ProductID id)
    {
        bool isPurchased = false;
        string productId = IAP.instance.GetProductName(id);
        PurchaseItem item = StoreJsonData.PurchaseData.Find(x => x.productID == productId);

        if (item != null)
        {
            isPurchased = item.isPurchase;
        }
        return isPurchased;
    }

    public void PurchasedSucess(string id)
    {
        PurchaseItem item = StoreJsonData.PurchaseData.Find(x => x.productID == id);

        if (item != null)
        {
            item.isPurchase = true;
            SaveDataToJSON();
        }
    }

    public void ReadJSONData()
    {
        string jsonString = File.ReadAllText(Application.persistentDataPath + "/Store/StoreItems.JSON");

        // An empty file leaves the list already in memory in place.
        if (jsonString != string.Empty)
        {
            StoreJsonData = JsonUtility.FromJson<PurchaseItemsList>(jsonString);
        }
    }

    public void SaveDataToJSON()
    {
        // Writes the whole list, so changes made to entries elsewhere are saved as well.
        string jsonString = JsonUtility.ToJson(StoreJsonData);

        File.WriteAllText(Application.persistentDataPath + "/Store/StoreItems.JSON", jsonString);
    }

    public void ItemPurchased(string id)
    {
        PurchaseItem item = StoreJsonData.PurchaseData.Find(x => x.productID == id);

        if (item != null)
        {
            item.isPurchase = true;
            SaveDataToJSON();
        }
    }

    public PurchaseItem GetDetails(ProductID id)
    {
        string pId = IAP.instance.GetProductName(id);
        PurchaseItem pData = StoreJsonData.PurchaseData.Find(x => x.productID == pId);
        return pData;
    }
}
