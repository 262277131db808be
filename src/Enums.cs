/// <summary>
/// The game's enums. Values stored in JSON or used as an index keep the order the code relies on.
/// </summary>

/// <summary>Each value is a build index (LoadingPanel.cs); NONE, the zero value, is the first scene.</summary>
public enum ESCENES
{
	NONE,
	LAUNCH,
	HUB,
	COLLECTIONS,
	MINIGAME,
	STORE,
	BIOS,
	TEAPARTY,
	HOG
}

/// <summary>The hidden-object game's character is the zero value; HOYT and HOGA are other names for it.</summary>
public enum ECHARACTER_TYPES
{
	CAMILLE,
	ASHLYNN,
	WILLA,
	EMERSON,
	KENDALL,
	NONE,
	HOYT = CAMILLE,
	HOGA = CAMILLE
}

public enum COLLECTION_TYPE
{
	NONE,
	CHARACTERS,
	DRESSUP,
	PETS,
	PLANTS,
	ACCESSORIES
}

public enum DRESSUP_TYPE
{
	NONE,
	DRESS,
	TOP,
	SKIRT,
	SHOES,
	HAIRBAND,
	FAIRY,
	GLASS,
	STICK
}

public enum EFASHION_PACKS
{
	PACK_1,
	PACK_2,
	PACK_3
}

public enum TUTORIAL_TYPE
{
	HUB
}

public enum HOG_TYPE
{
	STORY,
	CHALLENGE
}

public enum HOG_LEVEL_TYPE
{
	STORY,
	EASY,
	MEDIUM,
	HARD
}

/// <summary>Also the store item's child index (StoreManager.cs); child 0 is the all-packs item.</summary>
public enum EPACK_TYPE
{
	NONE,
	HIDDEN_OBJECT,
	TEA_PARTY
}

public enum EPARTYCUSTOM_ITEM
{
}

public enum PopUpType
{
	CONFIRMATION,
	CONFIRMATION_CHARACTER,
	INFORMATION,
	PURCHASE_CONFIRMATION,
	PURCHASE_INFORMATION,
	REWARDS
}

public enum EAspectRatio
{
	NONE,
	IPHONE,
	IPHONE4,
	IPHONE5,
	IPAD,
	IPAD_2,
	ANDROID,
	ANDROID2
}

/// <summary>The analytics columns; Analytics.cs matches them against lower-cased keys.</summary>
public enum EventColumns
{
	eventname,
	location_from,
	location_to,
	character_name,
	time_spend,
	status
}

/// <summary>The names are the store's product ids with '.' written as '_'. PACK1..PACK3 name the fashion products.</summary>
public enum ProductID
{
	com_galvivan_welliewishers_game1 = 1,
	com_galvivan_welliewishers_game2 = 2,
	com_galvivan_welliewishers_fashion1 = 3,
	com_galvivan_welliewishers_fashion2 = 4,
	com_galvivan_welliewishers_fashion3 = 5,
	/// <summary>The all-packs item of the store (Store/StoreItems.JSON, id 1).</summary>
	com_galvivan_welliewishers_allpacks = 6,
	PACK1 = com_galvivan_welliewishers_fashion1,
	PACK2 = com_galvivan_welliewishers_fashion2,
	PACK3 = com_galvivan_welliewishers_fashion3
}

/// <summary>In the order of the tea-party menu (TP_Manager.cs OnClickMenuItem); TEAPOT is TEAPOT_SHAPE.</summary>
public enum TP_ITEM_TYPE
{
	TEAPOT_SHAPE,
	VASE_SHAPE,
	FLOWERS,
	COLOR,
	PATTERNS,
	STICKERS,
	CAKE,
	FROSTING,
	LINERS,
	SPRINKLES,
	PLACE_SETTINGS,
	TEAPOT = TEAPOT_SHAPE
}

public enum TP_PANELS
{
	SPLASH,
	STORY,
	MENU,
	ITEMS,
	CUSTOMISATION,
	SCREENSHOT
}

public enum EANIMATIONTYPE
{
	BOUNCE,
	CIRCLE
}
