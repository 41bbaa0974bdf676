/// <summary>
/// Declares the game's shared enums of fixed integer codes: phone carriers, device quality tiers,
/// tutorial steps, menu and shop screens, game modes, text alignment, billing results, bonus kinds,
/// enemy and weapon stats slots, special weapons, achievement kinds, button layouts, pause screens,
/// explosion sets and text ids. There are no methods; every member is given an explicit value, so
/// the numbers stay fixed if members are reordered. Several enums serve as array indexes, so their
/// gaps and ranges matter more than their names.
/// </summary>
[System.Serializable]
public enum BillingSystemCarrier
{
    /// <summary>
    /// Zero is the default of any unassigned field of an enum type, so a field that is never set
    /// reads as no carrier.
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

[System.Serializable]
public enum TutorialState
{
    TS_NONE = 0,
    
    /// <summary>
    /// Members run 1 to 7 in the order of the tutorial steps, with TS_END at 8 after the last step.
    /// </summary>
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

[System.Serializable]
public enum eGameMode
{
    GM_ARCADE = 0,
    GM_SURVIVE = 1
}

[System.Serializable]
public enum eTextAlign
{
    TA_LEFT = 0,
    TA_CENTER = 1,
    TA_RIGHT = 2
}

[System.Serializable]
public enum BillingResultType
{
    /// <summary>
    /// As with the carrier enum, zero means no billing result yet, because it is the default value.
    /// </summary>
    BRT_NONE = 0,
    BRT_WAIT = 1,
    BRT_SUCCESS = 2,
    BRT_FAILED = 3,
    BRT_CANCELLED = 4
}

/// <summary>
/// Indexes BonusParticler.m_texture_offset; what reaches EmitBonusParticle stays below 16. The coin
/// and ground coin ranges are contiguous.
/// </summary>
[System.Serializable]
public enum eBonusType
{
    BONUS_NONE = 0,
    BONUS_HEALTH = 1,
    BONUS_LIFE = 2,
    BONUS_WEAPON = 3,
    BONUS_BOMB = 4,
    BONUS_COIN = 5,
    BONUS_POINTS = 6,
    BONUS_COIN_10 = 7,
    BONUS_COIN_50 = 8,
    BONUS_COIN_100 = 9,
    BONUS_COIN_200 = 10,
    BONUS_RANDOM = 11,
    BONUS_SW_ROCKETS = 12,
    BONUS_SW_TIMEWARP = 13,
    BONUS_SW_LIGHTING = 14,
    BONUS_SW_SHIELD = 15,
    /// <summary>
    /// Each ground coin is its air coin plus 9: BONUS_COIN_10 is 7 and BONUS_GROUND_COIN_10 is 16,
    /// and 8, 9 and 10 map to 17, 18 and 19 the same way.
    /// </summary>
    BONUS_GROUND_COIN_10 = 16,
    BONUS_GROUND_COIN_50 = 17,
    BONUS_GROUND_COIN_100 = 18,
    BONUS_GROUND_COIN_200 = 19,
    BONUS_BOSS_5 = 20,
    BONUS_BOSS_10 = 21
}

/// <summary>
/// Indexes the 30 stats slots of globals: 27 sums the air types, 28 the ground types, 29 every kill.
/// </summary>
[System.Serializable]
public enum eEnemyType
{
    ET_NONE = 0,
    /// <summary>
    /// Values between the named ones, such as 2 to 6, have no names here, but they still fall
    /// inside the 30 slots.
    /// </summary>
    ET_TURRET = 1,
    ET_FORMATION = 7,
    ET_BUILDING = 12,
    ET_TENT = 13,
    ET_CONTAINER = 14,
    ET_AIR_ENEMY = 27,
    ET_GROUND_ENEMY = 28,
    ET_ENEMY = 29
}

/// <summary>
/// Indexes globals.m_enemies_count: slot 4 counts every enemy side unit, 7 every player side one.
/// </summary>
[System.Serializable]
public enum eActiveEnemyType
{
    AET_ENEMY_AIR = 0,
    AET_ENEMY_GROUND = 1,
    AET_PLAYER = 2,
    AET_ENEMY_ALL = 4,
    /// <summary>
    /// The player air and ground slots are the matching enemy slots plus 5: 0 becomes 5 and 1
    /// becomes 6.
    /// </summary>
    AET_PLAYER_AIR = 5,
    AET_PLAYER_GROUND = 6,
    AET_PLAYER_ALL = 7
}

[System.Serializable]
public enum eStatsWeaponType
{
    /// <summary>
    /// A value of -1 falls outside any zero-based index, so it can mark the absence of a weapon.
    /// Value 5 has no name.
    /// </summary>
    SWT_NONE = -1,
    SWT_LIGHTNING = 0,
    SWT_SHIELD = 1,
    SWT_SPHERE = 2,
    SWT_FLAME = 3,
    SWT_SPECIAL_HOMING = 4,
    SWT_TIMEWARP = 6
}

[System.Serializable]
public enum eSpecialWeaponType
{
    /// <summary>
    /// These numbers differ from eStatsWeaponType, where time warp is 6 rather than 0, so casting
    /// between the two enums does not match weapons.
    /// </summary>
    SW_TIMEWARP = 0,
    SW_ROCKETS = 1,
    SW_LIGHTING = 2,
    SW_SHIELD = 3,
    SW_SPHERE = 4
}

[System.Serializable]
public enum eAchievementsType
{
    AT_NORMAL = 0,
    AT_PERCENTAGE = 1,
    AT_LEVEL_COMPLETED = 2
}

[System.Serializable]
public enum eButtonLayout
{
    BL_MID = 0,
    BL_LEFT = 1,
    BL_LEFT_DOWN = 2,
    BL_RIGHT = 3,
    BL_RIGHT_DOWN = 4,
    BL_LANDSCAPE = 5
}

[System.Serializable]
public enum ePauseMenuType
{
    PAUSE_MENU_MAIN = 0,
    PAUSE_MENU_CONFIRM_EXIT = 1,
    PAUSE_MENU_SETTINGS = 2
}

[System.Serializable]
public enum eExplosionSetType
{
    EXPLOSION_SET_NONE = 0,
    EXPLOSION_SET_DEFAULT = 1
}

/// <summary>
/// Indexes TextsLibrary.s_texts. The Chinese build does not show ids below 5 through
/// player_controller.ShowInfoText(TextID).
/// </summary>
[System.Serializable]
public enum TextID
{
    TEXT_NONE = 0,
    TEXT_CHECK_POINT = 1
}
