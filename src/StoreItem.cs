using UnityEngine;
using UnityEngine.UI;
using Prime31;
using UnityEngine.Events;

/// <summary>
/// One pack button in the store. StoreManager assigns itemData and managerInstance and calls Init.
/// </summary>
public class StoreItem : MonoBehaviour
{
    public PurchaseItem itemData;
    public StoreManager managerInstance;
    Text text_Name;
    Text text_Shadow;
    Text text_Price;
    GameObject image_Tick;
    Animator bounceAnimator;

    AndroidNative nativePlayer;

    private void Awake()
    {
        nativePlayer = new AndroidNative ();
        text_Name = transform.FindChild("Text_Name").GetComponent<Text>();
        // Only the object named AllPack has a shadow label. text_Shadow stays null on every other
        // item.
        if (name == "AllPack")
        {
            text_Shadow = transform.FindChild("Text_Shadow").GetComponent<Text>();
        }
        text_Price = transform.FindChild("Text_Price").GetComponent<Text>();
        image_Tick = transform.FindChild("Image_Tick").gameObject;
        bounceAnimator = GetComponent<Animator>();
    }

    public void Init()
    {
        // Init can be called before Awake has run on an inactive object. A null label means the
        // lookups are still pending.
        if (text_Name == null)
        {
            Awake();
        }

        text_Price.gameObject.SetActive(!itemData.isPurchase);
        image_Tick.SetActive(itemData.isPurchase);

        // Mini-game packs keep their button enabled after purchase so a tap can start the game.
        // Other packs stop responding once bought.
        if (itemData.selectedMiniGame == ECHARACTER_TYPES.NONE)
        {
            GetComponent<Button>().enabled = !itemData.isPurchase;
        }
    }

    public void UpdateDetails(GoogleSkuInfo skuInfo)
    {
        itemData.packCost = skuInfo.price;
        text_Price.text = itemData.packCost;

        // Only the text before the first '(' is kept, so "Tea Party (Game)" gives "Tea Party "
        // with its trailing space. A title without '(' is kept whole.
        string[] titleParts = skuInfo.title.Split('(');
        itemData.packName = titleParts[0];

        text_Name.text = Localization.instance.GetLocalizedText(itemData.packName);

        if (itemData.id == 1)
        {
            text_Shadow.text = Localization.instance.GetLocalizedText(itemData.packName);
        }

        // Puts this item's object in place of the matching entry, so the saved file holds the
        // store price and name.
        for (int i = 0; i < StoreDataHandler.StoreJsonData.PurchaseData.Count; i++)
        {
            if (StoreDataHandler.StoreJsonData.PurchaseData[i].productID == itemData.productID)
            {
                StoreDataHandler.StoreJsonData.PurchaseData[i] = itemData;
            }
        }
        StoreDataHandler.sharedInstance.SaveDataToJSON();
    }

    public void OnClickVideo()
    {
        // The video is chosen by a substring of packName. A pack matching neither plays nothing.
        if (itemData.packName.Contains("Hidden"))
        {
            nativePlayer.PlayVideo("abc","xyz",Application.persistentDataPath + "/Videos/" + Const.VIDEO_CAMILLE,false);
        }
        else if (itemData.packName.Contains("Tea"))
        {
            nativePlayer.PlayVideo("abc","xyz",Application.persistentDataPath + "/Videos/" + Const.VIDEO_ASHLYNN,false);
        }

    }

    public void OnClickPurchase()
    {
        if (Utility.CheckInternetConnectivity())
        {
            SoundManager.Instance.PlayClip("Sounds/Store/store_tap pack", 1f, false);

            Debug.Log(itemData.productID);

            if (!itemData.isPurchase)
            {
                // Stops the bounce and resets the scale so the item is not left mid-animation
                // behind the parent gate.
                bounceAnimator.enabled = false;
                transform.localScale = Vector3.one;

                ParentGateInfo pInfo = new ParentGateInfo();
                // The purchase starts only after the parent gate reports success.
                pInfo.SuccessDelegate = new UnityAction(InitIAP);
                Utility.sharedInstance.CreateParentGate(pInfo, transform.root);
            }
            else
            {
                if (itemData.selectedMiniGame != ECHARACTER_TYPES.NONE)//start minigame
                {
                    SessionData.CURRENT_CHARACTER = itemData.selectedMiniGame;
                    MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.MINIGAME);
                }
            }
        }
        else
        {
            PopUpInfo data = new PopUpInfo();
            data.description = Localization.instance.GetLocalizedText("You need an Internet connection");
            data.type = PopUpType.INFORMATION;
            Utility.sharedInstance.CreatePopUp(data, transform.root);
        }
    }

    void InitIAP()
    {
        // When the bundle identifier contains "valmera", the pack unlocks at once without calling
        // the store.
        if (Application.bundleIdentifier.ToLower().Contains("valmera"))
        {
            OnPurchaseSuccess();
        }
        else
        {
            if (IAP.instance != null)
            {
                IAP.instance.InitPurchase(itemData.productID, IAPSucess, IAPFail);
            }
            else
            {
                Debug.Log("IAP is not initialized");
            }
        }
    }

    /// <summary>
    /// A failed purchase is only logged. The item stays locked and no popup is shown.
    /// </summary>
    void IAPFail(string reason)
    {
        Debug.Log(">>>>>>>>>>>>>>>> purchase fail reason = " + reason);
    }

    void IAPSucess(string id)
    {
        OnPurchaseSuccess();
    }

    public void OnPurchaseSuccess()
    {
        // Id 1 is the all-packs item. It unlocks every child instead of showing the single-pack
        // popup.
        if (itemData.id != 1)
        {
            PopUpInfo data = new PopUpInfo();
            data.type = PopUpType.INFORMATION;
            data.description = itemData.packName + " " + Localization.instance.GetLocalizedText("purchased.\nLet's play!");
            Utility.sharedInstance.CreatePopUp(data, transform.root);
            UnlockPack();
        }
        else
        {
            managerInstance.UnlockAllPacks();
        }
        // Runs after either branch so the all-pack and the single packs end up consistent.
        managerInstance.Updatepacks();
    }

    public void UnlockPack()
    {
        itemData.isPurchase = true;
        text_Price.gameObject.SetActive(!itemData.isPurchase);
        image_Tick.SetActive(itemData.isPurchase);
        bounceAnimator.enabled = false;

        if (itemData.selectedMiniGame == ECHARACTER_TYPES.NONE)
        {
            GetComponent<Button>().enabled = !itemData.isPurchase;
        }

        // Only the entry with this productID is flagged and saved.
        StoreDataHandler.sharedInstance.PurchasedSucess(itemData.productID);
    }

}
