using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Every child of this transform must carry a StoreItem. Child i gets PurchaseData[i], so the JSON
/// list must follow child order and have at least as many entries.
/// </summary>
public class StoreManager : MonoBehaviour
{
    private GameObject image_Home;
    private GameObject image_Back;

    public StoreItem allpackitem;
    public StoreItem[] allitem;
    public List<StoreItem> IAP_ALL_products = new List<StoreItem>();

    void Start()
    {
        image_Home = transform.root.FindChild("Button_Home/Image_Home").gameObject;
        image_Back = transform.root.FindChild("Button_Home/Image_Back").gameObject;

        StoreDataHandler.sharedInstance.ReadJSONData();
        
        // Products the store reports as owned are flagged before the items are initialised, so
        // Init already shows them as bought.
        for(int index = 0; index < IAP.instance.purchasedProductList.Count; index++)
        {
            PurchaseItem item = StoreDataHandler.StoreJsonData.PurchaseData.Find(x => x.productID == IAP.instance.purchasedProductList[index].productId);
            if (item != null)
            {
                item.isPurchase = true;
            }
            StoreDataHandler.sharedInstance.SaveDataToJSON();
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<StoreItem>().itemData = StoreDataHandler.StoreJsonData.PurchaseData[i];
            transform.GetChild(i).GetComponent<StoreItem>().Init();
            transform.GetChild(i).GetComponent<StoreItem>().managerInstance = this;
        }

        if (MySceneManager.sharedInstance.GetPreviouslyLoadedLevel() == ESCENES.MINIGAME || MySceneManager.sharedInstance.GetPreviouslyLoadedLevel() == ESCENES.COLLECTIONS)
        {
            image_Back.SetActive(true);
            image_Home.SetActive(false);

            if (SessionData.CURRENT_SELECTED_PACK != EPACK_TYPE.NONE)
            {
                // The child index comes from the pack enum value, so the enum order must match the
                // child order.
                transform.GetChild((int)SessionData.CURRENT_SELECTED_PACK).GetComponent<Animator>().enabled = true;
            }
        }
        else
        {
            image_Back.SetActive(false);
            image_Home.SetActive(true);
        }

        UpdateAllPacks();
        Updatepacks();
    }

    private void Update()
    {
        // Escape acts as Home only while no popup or parent gate is open.
        if (Input.GetKeyDown(KeyCode.Escape) && !Utility.sharedInstance.isPopUpOpen && !Utility.sharedInstance.isParentGateOpen)
        {
            OnClickHome();
        }
    }

    void UpdateAllPacks()
    {
        for (int i = 0; i < IAP.instance.registeredProductList.Count; i++)
        {
            // Only items in IAP_ALL_products get store prices and titles. Registered products with
            // no matching item are skipped.
            StoreItem pData = IAP_ALL_products.Find(x => x.itemData.productID == IAP.instance.registeredProductList[i].productId);
            if (pData != null)
            {
                pData.UpdateDetails(IAP.instance.registeredProductList[i]);
            }
        }
    }

    public void UnlockAllPacks()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<StoreItem>().UnlockPack();
        }
    }

    //BUTTON CALLBACK
    public void OnClickHome()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);

        if (MySceneManager.sharedInstance.GetPreviouslyLoadedLevel() == ESCENES.MINIGAME)
        {
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.MINIGAME);
        }
        else if (MySceneManager.sharedInstance.GetPreviouslyLoadedLevel() == ESCENES.COLLECTIONS)
        {
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.COLLECTIONS);
        }
        else
        {
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.HUB);
        }
    }

    public void Updatepacks()
    {
        // Owning the all-pack unlocks every single pack. The loop after this works the other way:
        // once every single pack is owned, the all-pack unlocks too.
        if (allpackitem.itemData.isPurchase)
        {
            for (int i = 0; i < allitem.Length; i++)
            {
                allitem[i].UnlockPack();
            }
        }
        for (int i = 0; i < allitem.Length; i++)
        {
            if (!allitem[i].itemData.isPurchase)
            {
                // Any locked single pack leaves the all-pack as it is.
                return;
            }
        }
        allpackitem.UnlockPack();
    }

}
