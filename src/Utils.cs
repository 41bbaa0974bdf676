/// <summary>
/// Unity serializes enum fields as their integer values, so keep every explicit number when
/// renaming, reordering or adding members.
/// </summary>
[System.Serializable]
public enum BillingSystemCarrier
{
    /// <summary>
    /// Zero is the default of any unset field, so an uninitialised carrier reads as BSC_NONE.
    /// </summary>
    BSC_NONE = 0,
    
    BSC_CHINA_MOBILE = 1,
    
    BSC_CHINA_UNICOM = 2,
    
    BSC_CHINA_TELECOM = 3,
    
    BSC_CHINA_CT189 = 4,
    
    BSC_3_NET = 5,
    
    BSC_CHINA_MM = 6
}

[System.Serializable]
public enum QualityPlatform
{
    PC_DEBUG = 0,
    
    iPad1 = 1,
    
    iPad2 = 2,
    
    iPad3 = 3,
    
    iPhone3GS = 4,
    
    iPhone4 = 5,
    
    iPhone4S = 6,
    
    iPhone5 = 7,
    
    PC_Mac = 8
}

/// <summary>
/// Values rise in step order from TS_NONE to TS_END.
/// </summary>
[System.Serializable]
public enum TutorialState
{
    TS_NONE = 0,
    
    TS_TAP_SHOP_ICON = 1,
    
    TS_SHOP_SELECT_SUPER_ROCKETS = 2,
    
    TS_SHOP_BUY_SUPER_ROCKETS = 3,
    
    TS_SHOP_BACK = 4,
    
    TS_TAP_SUPER_ROCKETS_ICON = 5,
    
    TS_WAIT_FOR_DESTROY = 6,
    
    TS_MSG_ENEMIES_DESTROYED = 7,
    
    TS_END = 8
}

[System.Serializable]
public enum eMenuType
{
		MENU_MAINMENU = 0,
		MENU_CONTINUE = 1,
		MENU_MISSION_SELECT = 2,
		MENU_MISSION_SELECT_DEBUG = 3,
		MENU_RESTART_GAME = 4,
		MENU_CONFIRM_RESTART_GAME = 5,
		MENU_SCORE = 6,
		MENU_ACHIEVEMENTS = 7,
		MENU_SUBMENU_RENNETIX = 8,
		MENU_SETTINGS = 9,
		MENU_ENTER_SCORE = 10,
		MENU_SHOP = 11,
		MENU_HELP = 12,
		MENU_FULL_VERSION_INFO = 13,
		MENU_TUTORIAL = 14,
		MENU_ONLINE_SCORE = 15,
		MENU_CHANGE_NAME_ONLINE = 16,
		MENU_ABOUT = 17,
		MENU_DEBUG = 18
}

[System.Serializable]
public enum eShopMenuType
{
    SHOP_MENU_ITEMS = 0,
    
    SHOP_MENU_COINS = 1,
    
    SHOP_MENU_NOT_ENOUGH_COINS = 2
}
