/// <summary>
/// Serializable lets Unity store these public fields, so the initializers below are only defaults
/// that saved values replace.
/// </summary>
[System.Serializable]
public class AchievementMy 
{
	public bool done = false;		// Cached value signifying whether or not you have increased the percentage up to 100% for this achievement
	public bool collected = false;	// Cached value signifying whether you have received the points for this achievement or not
	
	public string short_name = string.Empty;
	public string text_1 = string.Empty;
	public string text_2 = string.Empty;
	public string text_1_long = string.Empty;
	public string text_2_long = string.Empty;
	public string identifier = string.Empty;
	
	public int condition_count = 0;		// Number of times you have to do action to complete the achievement
	public int percentage = 0; 			// Progress 0..100%

	public eEnemyType enemy_type = eEnemyType.ET_ENEMY;
	public eStatsWeaponType weapon_type = eStatsWeaponType.SWT_NONE;
	public eAchievementsType achievement_type = eAchievementsType.AT_NORMAL;
	
	/// <summary>
	/// Starts at -1, which no zero-based index can equal.
	/// </summary>
	public int mission_ix = -1;
	
	public UnityEngine.Texture	icon = null;
	public eGameMode game_mode = eGameMode.GM_ARCADE;
	
	public int points = 10;
}
