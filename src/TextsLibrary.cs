/*
 * Holds two fixed tables of texts and one lookup. s_texts is read by position; s_chinese_texts
 * maps the exact English text a screen passes in to its Chinese text, and LocalizeText is the only
 * reader of that private table. Both tables are built once by the static initializer and never
 * changed afterwards, so every caller sees the same entries. A screen text missing from the
 * dictionary is not an error: it simply stays in English.
 */
using System.Collections.Generic;

/// <summary>
/// The game's texts: the in-game info texts indexed by TextID, and the Chinese text of every English
/// text the screens localize. Keys are single-line, as GUIMy.Label and ButtonStatic turn line breaks
/// into spaces before the lookup.
/// </summary>
public static class TextsLibrary
{
	/// <summary>
	/// Entries are read by index, so a string's position is its identity: index 0 is the empty
	/// TEXT_NONE text and index 1 the check point text. A new entry goes at the position its
	/// trailing comment names; inserting one in the middle would shift every later index by one.
	/// </summary>
	public static string[] s_texts = new string[]
	{
		string.Empty,	// TEXT_NONE
		"Check point"	// TEXT_CHECK_POINT
	};

	/// <summary>
	/// Keys match with the default comparer, which is ordinal and case-sensitive, so capitals,
	/// colons and spaces must be exactly as the screen passes them: "Coins:" and "Coins" are
	/// separate keys, and "Bomb All tents" matches only that capitalisation. The initializer calls
	/// Add for each pair, so a repeated key throws while the class initializes, and from then on
	/// every use of TextsLibrary fails. Several keys may share one value, as "Exit to menu" and
	/// "Return to Main Menu" do.
	/// </summary>
	private static Dictionary<string, string> s_chinese_texts = new Dictionary<string, string>
	{
		// Buttons, labels and headings
		{ "Back", "返回" },
		{ "Buy", "购买" },
		{ "Confirm", "确定" },
		{ "Continue", "继续" },
		{ "Resume", "继续游戏" },
		{ "Settings", "设置" },
		{ "Pause", "暂停" },
		{ "Yes", "是" },
		{ "No", "否" },
		{ "Exit to menu", "返回主菜单" },
		{ "Exit to menu?", "确定返回主菜单？" },
		{ "Return to Main Menu", "返回主菜单" },
		{ "Buy Full Version", "购买完整版" },
		{ "Select plane", "选择战机" },
		{ "Loading...", "加载中..." },
		{ "Game over", "游戏结束" },
		{ "Congratulation", "恭喜" },
		{ "Mission Completed", "任务完成" },
		{ "Stage Completed", "关卡完成" },
		{ "Stage", "关卡" },
		{ "Score:", "得分：" },
		{ "Completed:", "完成度：" },
		{ "Diamonds:", "钻石：" },
		{ "Coins:", "金币：" },
		{ "Coins", "金币" },
		{ "RMB", "元" },

		// Main menu
		{ "Missions", "任务" },
		{ "High Scores", "高分榜" },
		{ "Achievements", "成就" },
		{ "Credits", "制作人员" },
		{ "Exit", "退出" },
		{ "OK", "确定" },
		{ "Select mission", "选择任务" },
		{ "Select difficulty", "选择难度" },
		{ "New high score!", "新纪录！" },
		{ "New difficulty unlocked!", "新难度已解锁！" },
		{ "Collect", "领取" },
		{ "Collected", "已领取" },

		// Settings
		{ "System cursor", "系统光标" },
		{ "Mouse speed", "鼠标速度" },
		{ "Keyboard speed", "键盘速度" },
		{ "Controls", "操控方式" },
		{ "Touch", "触摸" },
		{ "Tilt", "重力感应" },
		{ "Relative touch", "相对触摸" },
		{ "Joystick", "摇杆" },
		{ "Touch speed", "触摸速度" },
		{ "Joystick speed", "摇杆速度" },
		{ "Buttons", "按钮布局" },
		{ "Middle", "中间" },
		{ "Left", "左侧" },
		{ "Left down", "左下" },
		{ "Right", "右侧" },
		{ "Right down", "右下" },
		{ "Landscape", "横屏" },
		{ "Bomb button", "炸弹按钮" },
		{ "Off", "关" },
		{ "On", "开" },
		{ "Graphics", "画质" },
		{ "Low", "低" },
		{ "High", "高" },
		{ "Music", "音乐" },
		{ "Sound", "音效" },

		// Difficulty names
		{ "Easy", "简单" },
		{ "Medium", "中等" },
		{ "Hard", "困难" },

		// Missions (globals.s_mission_info_list, as GetMissionName joins them)
		{ "Dark Sand - UberSoldier", "黑沙 - 超级士兵" },
		{ "Green Fox - Castle", "绿狐 - 城堡" },
		{ "Green Fox - Power Plant", "绿狐 - 发电厂" },
		{ "White Storm - Oil Field", "白色风暴 - 油田" },
		{ "White Storm - Dam", "白色风暴 - 大坝" },
		{ "Dark Sand - Pyramid", "黑沙 - 金字塔" },
		{ "Red Sea - Harbour", "红海 - 港口" },
		{ "Red Sea - Volcano", "红海 - 火山" },
		{ "Red Sea - Islands", "红海 - 群岛" },
		{ "Red Sea - Camp", "红海 - 营地" },

		// Achievements: names and goals
		{ "Ace", "王牌飞行员" },
		{ "Fireball", "火球" },
		{ "Bombarder", "轰炸专家" },
		{ "Pyromaniac", "纵火狂" },
		{ "Chimneys", "烟囱" },
		{ "No camping", "片帐不留" },
		{ "Time Warp", "时间扭曲" },
		{ "Containers", "集装箱" },
		{ "Cranes", "起重机" },
		{ "Watchtowers", "瞭望塔" },
		{ "Destroy 95 % of enemies", "消灭95%的敌人" },
		{ "Destroy 60 % of enemies with Fireball", "用火球消灭60%的敌人" },
		{ "Destroy 80 % of enemies with Fireball", "用火球消灭80%的敌人" },
		{ "Destroy 80 % of enemies with Flamethrower", "用火焰喷射器消灭80%的敌人" },
		{ "Destroy 25 enemies with Time Warp", "在时间扭曲中消灭25个敌人" },
		{ "Bomb 30 buildings", "轰炸30座建筑" },
		{ "Bomb 50 buildings", "轰炸50座建筑" },
		{ "Bomb 90 % of buildings", "炸毁90%的建筑" },
		{ "Bomb all buildings", "炸毁所有建筑" },
		{ "Bomb all chimneys", "炸毁所有烟囱" },
		{ "Bomb All tents", "炸毁所有帐篷" },
		{ "Bomb 90 % of containers", "炸毁90%的集装箱" },
		{ "Bomb all cranes", "炸毁所有起重机" },
		{ "Bomb all watchtowers", "炸毁所有瞭望塔" },

		// Shop
		{ "Items", "道具" },
		{ "Recharge", "充值" },
		{ "Locked", "未解锁" },
		{ "Full", "已满" },
		{ "Not Enough Coins!", "金币不足！" },
		{ "You Need to Buy More Coins!", "您需要购买更多金币！" },
		{ "Cannon", "机炮" },
		{ "Single Shot", "单发射击" },
		{ "Double Shot", "双发射击" },
		{ "Triple Shot", "三发射击" },
		{ "Quad Shot", "四发射击" },
		{ "Power: 1", "威力：1" },
		{ "Power: 2", "威力：2" },
		{ "Bomb", "炸弹" },
		{ "Super Bomb", "超级炸弹" },
		{ "Large area of effect", "大范围杀伤" },
		{ "Faster reload", "更快装填" },
		{ "Bomb 100 buildings", "轰炸100座建筑" },
		{ "Extra Life", "额外生命" },
		{ "+ 1 life", "+1 生命" },
		{ "Homing Rockets", "追踪导弹" },
		{ "Firerate: 1", "射速：1" },
		{ "Firerate: 2", "射速：2" },
		{ "Firerate: 3", "射速：3" },
		{ "Destroy 150 Aircrafts", "摧毁150架飞机" },
		{ "Turret", "炮塔" },
		{ "Auto fire to enemy units", "自动攻击敌方单位" },
		{ "Destroy 25 turrets", "摧毁25座炮塔" },
		{ "Wingmen", "僚机" },
		{ "TimeWarp", "时间扭曲" },
		{ "Slowdown time", "减缓时间" },
		{ "Ammo", "弹药" },
		{ "50 Ground Enemies", "50个地面敌人" },
		{ "Destroy 50 Ground Enemies", "摧毁50个地面敌人" },
		{ "Lightning", "闪电" },
		{ "Not available for this plane", "此战机无法使用" },
		{ "Shield", "护盾" },
		{ "Destroy 75 Squadrons", "摧毁75个中队" },
		{ "Destroy 75 Aircraft Squadrons", "摧毁75个飞机中队" },
		{ "Super Rockets", "超级导弹" },
		{ "Destroy 500 Enemies", "摧毁500个敌人" },

		// Shop tutorial
		{ "Opps! Enemies are coming", "糟糕！敌人来了" },
		{ "Please tap the shop icon", "请点击商店图标" },
		{ "Unlock / buy super bomb at once", "立即解锁/购买超级炸弹" },
		{ "Tap to buy", "点击购买" },
		{ "You have unlocked!", "你已解锁！" },
		{ "Tap to turn back", "点击返回" },
		{ "Kill them!", "消灭他们！" },
		{ "Click to shoot super bomb", "点击发射超级炸弹" },
		{ "Congratulations! You have killed the enemies!", "恭喜！你消灭了敌人！" },
		{ "Now go to kill their headquaters!", "现在去摧毁他们的总部吧！" },
		{ "Remember you can buy", "别忘了你可以在商店" },
		{ "ammo in the shop!", "购买弹药！" },

		// Billing items and messages
		{ "Unlock New Level", "解锁新关卡" },
		{ "Buy Flamethrower Plane", "购买火焰喷射战机" },
		{ "Buy Fireball Plane", "购买火球战机" },
		{ "Double Coins Rewards", "双倍金币奖励" },
		{ "+ 2 life", "+2 生命" },
		{ "+ 10 life", "+10 生命" },
		{ "No support sim card currently,", "暂不支持当前SIM卡，" },
		{ "please contact operator or game custom service", "请联系运营商或游戏客服" }
	};

	/// <summary>
	/// The Chinese text of an English one; a text the table does not hold comes back unchanged.
	/// </summary>
	public static string LocalizeText(string _text)
	{
		string chinese_text;

		// One TryGetValue both tests and fetches, where ContainsKey followed by the indexer would
		// hash the key twice. _text must not be null, since TryGetValue throws
		// ArgumentNullException for a null key.
		if (s_chinese_texts.TryGetValue(_text, out chinese_text))
			return chinese_text;

		// A miss returns the argument itself, so any text not in the table still shows, in
		// English, instead of disappearing. For example, LocalizeText("Stage 2") gives back "Stage
		// 2" unchanged, while LocalizeText("Stage") gives the table's value for that key.
		return _text;
	}
}
