/*
 * Routes purchases and redeem codes to a carrier billing SDK chosen by s_carrier, and tracks one
 * shared purchase state in static fields. Billing or RedeemCode moves s_result from BRT_NONE to
 * BRT_WAIT. The outcome arrives through OnBillingResult or OnRedeemResult, or, off Android or with
 * no carrier, through the test dialog drawn by OnGuiBilling. The caller polls IsFinished, calls
 * SaveItemAndAddCoins on success, and must call ClearBilling to get back to BRT_NONE. Init loads
 * the bought flags of one-time items from PlayerPrefs, and purchase and game stats go out as web
 * requests whose responses are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

[System.Serializable]
public class BillingSystem : MonoBehaviour {
	/// <summary>
	/// True when rennetix_billing always return success.
	/// <para>This is a design option, false by default.</para>
	/// </summary>
	public static bool s_rennetix_billing_always_success = false;
	
	/// <summary>
	/// True when redeem code features are Enabled.
	/// <para>This is a design option, false by default.</para>
	/// </summary>
	public static bool s_redeem_enabled = false;
	/// <summary>
	/// Set by Billing (false) and RedeemCode (true). It picks the test dialog title, hides the
	/// unsupported-SIM dialog for redeems, and adds "_RC" and a zero price to the purchase stats.
	/// </summary>
	static bool s_was_redeem = false;
	
	/// <summary>
	/// Assigned in Awake. Billing and RedeemCode create a "0_BillingSystem" object when it is
	/// missing, and coroutine-based stats are skipped while it is null.
	/// </summary>
	public static BillingSystem s_instance;
	/// <summary>
	/// Guards Init so carrier SDK setup and the PlayerPrefs load run once per process.
	/// </summary>
	public static bool s_initialized = false;
	public static bool s_3net = false;
	private GUIMy m_gui_my;
	/// <summary>
	/// Appended to the carrier short name while s_3net is set. Init on BSC_3_NET replaces it with
	/// the package-name suffix, including its leading underscore.
	/// </summary>
	public static string s_channel_name = "_none";
	
	#region BILLING Item Types
	/// <summary>
	/// These ids are the keys GetBillingData compares against item_id, so each must match exactly
	/// one entry in s_billing_data.
	/// </summary>
	public static string BIT_LIFE_1 				= "life_2";
	public static string BIT_LIFE_10 				= "life_10";
	public static string BIT_COINS_1 				= "coins_1";
	public static string BIT_COINS_2 				= "coins_2";
	public static string BIT_COINS_3 				= "coins_3";
	public static string BIT_DOUBLE_COINS 			= "double_coins";
	public static string BIT_UNLOCK_FULL_GAME 		= "unlock_full_game";
	public static string BIT_UNLOCK_PLANE_FLAME 	= "unlock_plane_flame";
	public static string BIT_UNLOCK_PLANE_FIREBALL 	= "unlock_plane_fireball";
	#endregion
	/// <summary>
	/// Indexed by the integer value of s_carrier in GetCarrierShortName, so the order must follow
	/// the BillingSystemCarrier enum values.
	/// </summary>
	public static string[] s_carrier_short_names = new string[]{"None", 
		"CM", // BSC_CHINA_MOBILE
		"CU", // BSC_CHINA_UNICOM
		"CT", // BSC_CHINA_TELECOM
		"CT189", // BSC_CHINA_CT189
		"3NET", // BSC_3_NET,
		"MM"  // BSC_CHINA_MM
	};
	
	// 短代编号，收费单位是元
	public static ShopRennetixData[] s_billing_data = new ShopRennetixData[]{
		// 购买游戏锁定的能力（购买全部武器和无穷炸弹）
		new ShopRennetixData(BIT_UNLOCK_FULL_GAME, "Unlock New Level", 3888, 5.0f, true, "pixel_lights_count",
			"001", // CM item_id
			"130902009968", // CT item_id
			"0511C3100411022230173111022230105401MC099306000000000000000000000000", // 189 item_code
			"unlock full game", // Telecom 189 Item name
			"立即购买正版，附赠好礼3888金币+生命*2。信息费5元（不含通信费）通过短信代收，是否确定购买？", // CM Msg
			"试玩转激活", // UniCom Item name
			"E7189AFEAC5F9D0CE040640A041E24E5", // MM pay code
			"正版激活", // CT Fee name
			"30000293226501" // CM item_code
		),
		
		// 购买火焰喷射器战机（无限使用）
		new ShopRennetixData(BIT_UNLOCK_PLANE_FLAME, "Buy Flamethrower Plane", 0, 2.0f, true, "use_forward",
			"002",
			"130902009969",
			"0211C3100411022225770111022225701801MC099306000000000000000000000000",
			"buy flame plane",
			"拥有空中王者战机，成就真正的空中王者。信息费2元（不含通信费）通过短信代收，是否确定购买？",
			"购买空中王者战斗机",
			"xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx",
			"xxxx", // *CT item_name
			"xxxx" // *CM item_code
		),
		
		// 购买2生命（复活）
		new ShopRennetixData(BIT_LIFE_1, "+ 2 life", 2388, 2.0f, false, string.Empty,
			"009",
			"130923011746",
			"0211C3100411022230173111022230105201MC099306000000000000000000000000",
			"revive 1",
			"立即复活并得到2388金币+生命*2，浴火重生。信息费2元（不含通信费）通过短信代收，是否确定购买？",
			"复活3",
			"E7189AFEAC609D0CE040640A041E24E5",
			"复活1", // *CT item_name
			"30000293226503"
			),
		
		// 购买10生命（复活）
		new ShopRennetixData(BIT_LIFE_10, "+ 10 life", 6888, 5.0f, false, string.Empty,
			"004",
			"130902009971",
			"0511C3100411022230173111022230105301MC099306000000000000000000000000",
			"revive 2",
			"立即复活并得到6888金币+生命*10，助您完美通关。信息费5元（不含通信费）通过短信代收，是否确定购买？",
			"复活2",
			"E7189AFEAC619D0CE040640A041E24E5",
			"复活2", // *CT item_name
			"xxxx" // *CM item_code
			),
		
		// 购买双倍金币（永久）
		new ShopRennetixData(BIT_DOUBLE_COINS, "Double Coins Rewards", 0, 2.0f, true, "dynamic_batching",
			"005",
			"130902009972",
			"0211C3100411022230173111022230105501MC099306000000000000000000000000",
			"double coins",
			"永久双倍游戏中得到的金币，从此不差钱。信息费2元（不含通信费）通过短信代收，是否确定购买？",
			"双倍金币",
			"E7189AFEAC629D0CE040640A041E24E5",
			"双倍金币", // *CT item_name
			"30000293226505" // *CM item_code
			),
		
		// 购买1888金币
		new ShopRennetixData(BIT_COINS_1, " ", 1888, 1.0f, false, string.Empty,
			"006",
			"130902009973",
			"0111C3100411022230173111022230105601MC099306000000000000000000000000",
			"buy coins 1",
			"立即得到1888金币，武器升级必备。信息费1元（不含通信费）通过短信代收，是否确定购买？",
			"购买金币1",
			"E7189AFEAC639D0CE040640A041E24E5",
			"金币1", // *CT item_name
			"30000293226506" // *CM item_code
			),
		
		// 购买3888金币
		new ShopRennetixData(BIT_COINS_2, " ", 3888, 2.0f, false, string.Empty,
			"007",
			"130902009974",
			"0211C3100411022230173111022230105701MC099306000000000000000000000000",
			"buy coins 2",
			"立即得到3888金币，打造你自己的无敌战机。信息费2元（不含通信费）通过短信代收，是否确定购买？",
			"购买金币2",
			"E7189AFEAC649D0CE040640A041E24E5",
			"金币2", // *CT item_name
			"30000293226507" // *CM item_code
			),

	
		// 购买12888金币
		new ShopRennetixData(BIT_COINS_3, " ", 12888, 5.0f, false, string.Empty,
			"008",
			"130902009975",
			"0511C3100411022230173111022230105801MC099306000000000000000000000000",
			"buy coins 3",
			"立即得到12888金币，你就是传说中的高富帅。信息费5元（不含通信费）通过短信代收，是否确定购买？",
			"购买金币3",
			"E7189AFEAC659D0CE040640A041E24E5",
			"金币3",  // *CT item_name
			"30000293226508" // *CM item_code
			),
		new ShopRennetixData(BIT_UNLOCK_PLANE_FIREBALL, "Buy Fireball Plane", -3000, 0.0f, true, "use_hinge_joints",
			"xxx",
			"xxx",
			"xxx",
			"xxx",
			"xxx",
			"xxx",
			"xxx",
			"xxx",
			"xxx"
			),
	};
	
	// 支付类型
	public static BillingSystemCarrier s_carrier = BillingSystemCarrier.BSC_CHINA_MM;
	
	// 支付结果
	public static BillingResultType s_result = BillingResultType.BRT_NONE;
	
	// 支付ID
	public static string s_item_id = string.Empty;
	
	public void Awake() 
	{
		// The static fields hold the state; this instance exists to receive SDK callbacks by name
		// and to run stats coroutines.
		s_instance = this;
		// Keeps the object across scene loads, so a pending purchase callback still finds its
		// receiver after a scene change.
		DontDestroyOnLoad(this);
		// This GUIMy component supplies the Back button of the unsupported-SIM dialog in
		// OnGuiBilling.
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
	}
	
	// Use this for initialization
	public static void Init () 
	{
		// Static and instance-independent, so it can run before Awake; Billing and RedeemCode call
		// it only when they also create the object.
		if (s_initialized)
			return;
		
		// Set before the SDK calls, so a second call never repeats setup even if this one quits
		// the app.
		s_initialized = true;
		
		// China Android
		if (Application.platform == RuntimePlatform.Android) {
			// RENNETIX 渠道
			if (s_carrier == BillingSystemCarrier.BSC_CHINA_MOBILE) {
				// Only BSC_CHINA_MOBILE queries the music setting here, and only to log it;
				// IsMusicEnabled asks again when needed.
				CmBillingAndroid.Instance.InitializeApp();
				if (CmBillingAndroid.Instance.IsMusicEnabled())
					Debug.Log("IsMusicEnabled=true");
				else
					Debug.Log("IsMusicEnabled=false");
			}
			else if (s_carrier == BillingSystemCarrier.BSC_CHINA_TELECOM)
				TelecomBillingAndroid.Instance.InitializeApp();
			else if (s_carrier == BillingSystemCarrier.BSC_CHINA_CT189)
				Telecom189BillingAndroid.Instance.InitializeApp();
			else if (s_carrier == BillingSystemCarrier.BSC_3_NET) {
				Net3BillingAndroid.Instance.InitializeApp();
				// An empty package name skips both the prefix check and the channel parsing.
				string _package_name = Net3BillingAndroid.Instance.GetPackageName();
				if (_package_name != string.Empty) {
					// 041500ytt_pf_com.TalroRen.AirAttack
					int _ix = _package_name.IndexOf("com.TalroRen.AirAttack_rennetix_");
					// IndexOf returns -1 when the prefix is absent, so any name that does not
					// start with it quits. Application.Quit does not return, so the channel suffix
					// is still parsed below.
					if (_ix != 0)
						Application.Quit();

					// LastIndexOf finds the final underscore, and Substring keeps it. For example,
					// "a_b_xyz" gives "_xyz".
					int _ix_channel_name = _package_name.LastIndexOf("_");
					if (_ix_channel_name > 0)
						s_channel_name = _package_name.Substring(_ix_channel_name);
				}
			}
			else if (s_carrier == BillingSystemCarrier.BSC_CHINA_MM) {
				string _package_name = Net3BillingAndroid.Instance.GetPackageName();
				// Same start-of-name check as the BSC_3_NET branch, but without channel parsing.
				if (_package_name != string.Empty && (_package_name.IndexOf("com.TalroRen.AirAttack_rennetix_") != 0)) {
					Application.Quit();
				}
			}
		}
		
		// Runs on every platform, so bought flags are loaded even when no carrier SDK was set up.
		LoadPlayerPrefsAll();
	}
	
	public void On3NetCarrier(string _carrier_id) {
		// int.Parse throws on a non-numeric id. Unlisted numeric ids fall to the default case and
		// leave s_carrier unchanged with no log.
		int _id = int.Parse(_carrier_id);
		switch (_id) {
		case (int)BillingSystemCarrier.BSC_CHINA_MOBILE:
		case (int)BillingSystemCarrier.BSC_CHINA_UNICOM:
		case (int)BillingSystemCarrier.BSC_CHINA_CT189:
		case (int)BillingSystemCarrier.BSC_CHINA_MM: // 彩讯不支持CT
			// Switching away from BSC_3_NET means later Billing calls go to that carrier's SDK
			// instead of ending in the unsupported-SIM dialog.
			s_carrier = (BillingSystemCarrier)_id;
			break;
		default:
			return;
		}

		Debug.Log("3Net Carrier: " + GetCarrierShortName());
	}
	
	#region OnGUI Billing Pay Window

	public static void OnGuiBilling() {
		// Dims the whole screen on every call, whichever branch below draws.
		GUIMy.BoxColored(PlatformUtils.GuiRectFull(), new Color(0,0,0,0.85f));
		if (Application.platform != RuntimePlatform.Android || s_carrier == BillingSystemCarrier.BSC_NONE) {
			// platform != android or s_carrier == none
			if (IsWaiting()) {
				GUIMy.Rectangle(PlatformUtils.GuiRect(0, 70, 320, 230)); // Bg
				GUI.Label(PlatformUtils.GuiRect(0, 80, 320, 50), s_was_redeem ? "Redeem Test" : "Billing Test");
				
				// An unknown item id still shows the dialog, just without the name and price rows.
				ShopRennetixData _billing_data = GetBillingData(s_item_id);
				if (_billing_data != null) {
					GUI.Label(PlatformUtils.GuiRect(0, 130, 320, 50), _billing_data.GetItemName());
					GUI.Label(PlatformUtils.GuiRect(0, 180, 320, 50), _billing_data.GetItemPrice().ToString("f1") + " " + TextsLibrary.LocalizeText("RMB"));
				}
				
				// These buttons stand in for the carrier callback off Android or with BSC_NONE,
				// letting either outcome be tested.
				if (GUI.Button(PlatformUtils.GuiRect(20, 230, 120, 50), "Cancel"))
					s_result = BillingResultType.BRT_CANCELLED;
				
				if (GUI.Button(PlatformUtils.GuiRect(180, 230, 120, 50), "Buy") )
					s_result = BillingResultType.BRT_SUCCESS;
			}
		}
		else if (s_3net && s_carrier == BillingSystemCarrier.BSC_3_NET && (! s_was_redeem)) {
			GUIMy.BoxColored(PlatformUtils.GuiRect(0, 125, 320, 230), new Color(0,0,0,1f));
			GUI.Box(PlatformUtils.GuiRect(0, 125, 320, 230), string.Empty, new GUIStyle("box_2_dark"));
			
			GUI.Label(PlatformUtils.GuiRect(0, 155, 320, 50), TextsLibrary.LocalizeText("No support sim card currently,"));
			GUI.Label(PlatformUtils.GuiRect(0, 205, 320, 50), TextsLibrary.LocalizeText("please contact operator or game custom service"));
			
			if (s_instance.m_gui_my.ButtonCancel(PlatformUtils.GuiRect(100, 285, 120, 50), "Back"))
				s_result = BillingResultType.BRT_FAILED;
		}
	}

	
	#endregion
	
	// this function will be short circuted in platforms except android
	public void OnBillingResult(string _result) {
		if (Application.platform != RuntimePlatform.Android)
			return;
		
		if (s_carrier == BillingSystemCarrier.BSC_NONE)
			return;
		
		// The CM result string is split on '|' and its second field decides. "1" is success and
		// "3" is cancelled; "0", "2", any other value, or fewer than two fields stay failed.
		if (s_carrier == BillingSystemCarrier.BSC_CHINA_MOBILE) {
			s_result = BillingResultType.BRT_FAILED;
			Debug.Log("BillingResult = " + _result);
			string[] split = _result.Split('|');
			if (split.Length > 1) {
				if ("3" == split[1]) {
					s_result = BillingResultType.BRT_CANCELLED;
				} else if ("1" == split[1]) {
					s_result = BillingResultType.BRT_SUCCESS;
				} else if ("0" == split[1]) {
					s_result = BillingResultType.BRT_FAILED;
				} else if ("2" == split[1]) {
					s_result = BillingResultType.BRT_FAILED;
				}
			}
		}
		else {
			// Every other carrier reports a single value, and only the exact string "1" counts as
			// success.
			if (_result == "1")
				s_result = BillingResultType.BRT_SUCCESS;
			else
				s_result = BillingResultType.BRT_FAILED;
		}
		
		// Runs last so the debug override wins over any parsed result.
		if (globals.s_debug && s_rennetix_billing_always_success)
			s_result = BillingResultType.BRT_SUCCESS;
	}
	
	public static bool IsWaiting() {
		// Despite the name, this is true for finished results too. OnGuiBilling uses it to keep
		// the test dialog up until cleared.
		return s_result != BillingResultType.BRT_NONE;
	}
	
	public static bool IsFinished() {
		// True only for BRT_SUCCESS, BRT_CANCELLED, BRT_FAILED or other non-wait states, which is
		// the signal for the caller to act and then call ClearBilling.
		return s_result != BillingResultType.BRT_WAIT && s_result != BillingResultType.BRT_NONE;
	}
	
	public static void ClearBilling() {
		s_item_id = string.Empty;
		s_result = BillingResultType.BRT_NONE;
	}
	
	public static void Billing(string _item_id) {
		// The new object is named "0_BillingSystem", the receiver name the CM DoBilling call
		// passes for its callback.
		if (! s_instance) {
			GameObject _billing_sys = new GameObject("0_BillingSystem");
			_billing_sys.AddComponent(typeof(BillingSystem));
			Init();
		}

		// Only BRT_WAIT blocks a new purchase. A finished but uncleared result is overwritten
		// here.
		if (s_result == BillingResultType.BRT_WAIT) {
			Debug.Log("Billing STILL WAITING !!!");
			return;
		}

		s_was_redeem = false;
		// Set before the SDK call, so a carrier that answers at once, or the CM already-activated
		// shortcut, leaves a finished result.
		s_result = BillingResultType.BRT_WAIT;
		s_item_id = _item_id;
		ShopRennetixData _billing_data = GetBillingData(_item_id);
		
		// With no SDK call here, the result stays BRT_WAIT until a button in OnGuiBilling's test
		// dialog is pressed.
		if (Application.platform != RuntimePlatform.Android) {
			if (s_instance)
				Debug.Log("Billing Started");
		}
		else {
			// China Android
			if (s_carrier == BillingSystemCarrier.BSC_NONE) {
				if (s_instance)
					Debug.Log("Billing Started");
			}
			else if (s_carrier == BillingSystemCarrier.BSC_CHINA_MOBILE) {
				Debug.Log("China Mobile Billing Started - " + _billing_data.GetCarrierItemID());
				// A one-time item that the CM SDK already reports as activated succeeds at once,
				// without a payment prompt.
				if (_billing_data.one_time && CmBillingAndroid.Instance.GetActivateFlag(_billing_data.GetCarrierItemID()))
					s_result = BillingResultType.BRT_SUCCESS;
				else
					CmBillingAndroid.Instance.DoBilling(true, !_billing_data.one_time, _billing_data.GetCarrierItemID(), "0_BillingSystem", "OnBillingResult");
			}
			else if (s_carrier == BillingSystemCarrier.BSC_CHINA_UNICOM) {
				Debug.Log("China Unicom Billing Started - " + _billing_data.GetCarrierItemID());
				// The price is passed as text with one decimal, e.g. 2.0f becomes "2.0".
				UnicomBillingAndroid.Instance.DoBilling(_billing_data.unicom_item_name, _billing_data.GetItemPrice().ToString("f1"), _billing_data.GetCarrierItemID());
			}
			else if (s_carrier == BillingSystemCarrier.BSC_CHINA_TELECOM) {
				Debug.Log("China Telecom Billing Started - " + _billing_data.GetCarrierItemID());
				TelecomBillingAndroid.Instance.DoBilling(_billing_data.telecom_fee_name, _billing_data.telecom_description, _billing_data.GetCarrierItemID(), !_billing_data.one_time);
			}
			else if (s_carrier == BillingSystemCarrier.BSC_CHINA_CT189) {
				Debug.Log("China Telecom 189 Billing Started - " + _billing_data.GetCarrierItemID());
				Telecom189BillingAndroid.Instance.DoBilling(_billing_data.ct189_item_name, _billing_data.GetCarrierItemID(), _billing_data.GetItemPrice().ToString("f1"));
			} else if (s_carrier == BillingSystemCarrier.BSC_CHINA_MM) {
				MMBillingAndroid.Instance.DoBilling(_billing_data.GetCarrierItemID());
			}
		}
	}
	
	public void OnRedeemResult(string _result) {
		// Same platform and carrier gates as OnBillingResult, but any carrier reports a single
		// value where only "1" is success.
		if (Application.platform != RuntimePlatform.Android)
			return;
		
		if (s_carrier == BillingSystemCarrier.BSC_NONE)
			return;

		Debug.Log("RedeemResult = " + _result);
		if (_result == "1")
			s_result = BillingResultType.BRT_SUCCESS;
		else
			s_result = BillingResultType.BRT_FAILED;
		
		if (globals.s_debug && s_rennetix_billing_always_success)
			s_result = BillingResultType.BRT_SUCCESS;
	}
	
	/// <summary>
	/// Mirrors Billing, but flags the flow as a redeem and, on Android with any carrier other than
	/// BSC_NONE, opens the Net3 code entry, whose answer arrives in OnRedeemResult.
	/// </summary>
	public static void RedeemCode(string _item_id) {
		if (! s_instance) {
			GameObject _billing_sys = new GameObject("0_BillingSystem");
			_billing_sys.AddComponent(typeof(BillingSystem));
			Init();
		}

		if (s_result == BillingResultType.BRT_WAIT) {
			Debug.Log("Redeem STILL WAITING !!!");
			return;
		}
		
		s_was_redeem = true;
		s_result = BillingResultType.BRT_WAIT;
		s_item_id = _item_id;
		ShopRennetixData _billing_data = GetBillingData(_item_id);
		
		if (Application.platform != RuntimePlatform.Android) {
			if (s_instance)
				Debug.Log("Redeem Started");
			// Unlike Billing, the non-Android and BSC_NONE cases return early, and the test dialog
			// supplies the result.
			return;
		}
		
		// China Android
		if (s_carrier == BillingSystemCarrier.BSC_NONE) {
			if (s_instance)
				Debug.Log("Redeem Started");
			return;
		}
		
		// CM Only For 3NET redeem code
		Debug.Log("Redeem Started - " + _billing_data.GetCarrierItemID());
		Net3BillingAndroid.Instance.EnterRedeemCode();
	}
	
	public static ShopRennetixData GetBillingData(string _item_id) {
		// Linear scan that returns the first entry whose item_id matches. A duplicate id would
		// shadow later entries, and an unknown id gives null.
		for (int _i = 0; _i < s_billing_data.Length; _i ++) {
			if (s_billing_data[_i].item_id == _item_id)
				return s_billing_data[_i];
		}
		return null;
	}
	
	public static void SaveItemAndAddCoins(string _item_id) {
		ShopRennetixData _sd = GetBillingData(_item_id);
		if (_sd != null) {
			// Only one-time items are marked bought and stored as 1 under prefs_name, the value
			// LoadBoughtDataFromCarrier checks for.
			if (_sd.one_time) {
				_sd.bought = true;
				PlayerPrefs.SetInt(_sd.prefs_name, 1);
			}
			
			// Coins are added with +=, so a negative value lowers the balance. They are saved at
			// once.
			if (_sd.coins != 0) {
				player_controller.s_player_coins += _sd.coins;
				player_controller.SaveCoins();
			}
			
			// The stats request needs a live instance to run its coroutine and is skipped
			// otherwise.
			if (s_instance)
				s_instance.StartCoroutine(s_instance.PostBillingDataStats(_sd));
		}
	}
	
	// Support 3NET
	public static string GetCarrierShortName() {
		// With s_3net the channel suffix is appended, e.g. "CM" plus "_xyz" gives "CM_xyz".
		if (s_3net)
			return s_carrier_short_names[(int)s_carrier] + s_channel_name;

		return s_carrier_short_names[(int)s_carrier];
	}
	
	public IEnumerator PostBillingDataStats(ShopRennetixData _billing_data) {
		// A redeem adds "_RC" to the carrier id and reports price "0" instead of rm_price.
		string www_request = 	"http://stats.example/notifications/android_rennetix_2013/pb.php?cid="+GetCarrierShortName() + (s_was_redeem ? "_RC" : string.Empty) +
								"&d=" + PlatformUtils.GetDeviceID() +
								"&sid=" + _billing_data.item_id +
								"&s=" + (s_was_redeem ? "0" : _billing_data.rm_price.ToString()) + "&mid=" + globals.s_mission_ix;
		var www_billing = new WWW(www_request);
		// Yields until the request completes. The response is not read.
		yield return www_billing;
	}
	
	#region Post Game Stats
	/// <summary>
	/// A silent no-op until some BillingSystem has run Awake.
	/// </summary>
	public static void PostGameStats(string _event_id, int _event_count) {
		if (! s_instance)
			return;

		s_instance.StartCoroutine(s_instance.PostGameStatsCR(_event_id, _event_count));
	}
	
	IEnumerator PostGameStatsCR(string _event_id, int _event_count) {
		string www_request = 	"http://stats.example/notifications/android_rennetix_2013/pe.php?cid="+GetCarrierShortName() +
								"&d=" + PlatformUtils.GetDeviceID() + 
								"&sid=" + _event_id +
								"&itc=" + _event_count + "&mid=" + globals.s_mission_ix;
		var www_game_stats = new WWW(www_request);
		yield return www_game_stats;
	}
	#endregion
	
	public static void LoadPlayerPrefsAll() {
		// Non-one-time items keep their current bought value.
		for (int _i = 0; _i < s_billing_data.Length; _i++) {
			if (s_billing_data[_i].one_time)
				s_billing_data[_i].bought = LoadBoughtDataFromCarrier(s_billing_data[_i]);
		}
	}
	
	public static bool LoadBoughtDataFromCarrier(ShopRennetixData _billing_data) {
		// when plane is first load
		if (_billing_data.item_id == BIT_UNLOCK_PLANE_FIREBALL || _billing_data.item_id == BIT_UNLOCK_PLANE_FLAME)
			return true;
		
		// Any stored value other than 1, or a missing key, reads as not bought.
		return PlayerPrefs.GetInt(_billing_data.prefs_name, 0) == 1;
	}
	
	public static void DebugClearOneTimeItem(string _item_id) {
		// Does nothing outside debug builds.
		if (! globals.s_debug)
			return;
		
		ShopRennetixData _item = GetBillingData(_item_id);
		if (_item != null) {
			PlayerPrefs.DeleteKey(_item.prefs_name);
			// For the two plane items IsBought still returns true afterwards, because it checks
			// their ids first.
			_item.bought = false;
		}
	}
	
	public static bool IsBought(string _item_id) {
		// when plane is first load
		if (_item_id == BIT_UNLOCK_PLANE_FIREBALL || _item_id == BIT_UNLOCK_PLANE_FLAME)
			return true;
		
		ShopRennetixData _item = GetBillingData(_item_id);
		// An unknown id returns false.
		return (_item != null && _item.bought);
	}
	
	public static void ExitApp() {
		// Off Android or with no carrier, the app quits directly.
		if (Application.platform != RuntimePlatform.Android || s_carrier == BillingSystemCarrier.BSC_NONE) {
			Application.Quit();
			return;
		}
		
		if (s_carrier == BillingSystemCarrier.BSC_CHINA_MOBILE) {
			// The CM branch leaves quitting to the SDK call and never calls Application.Quit
			// itself.
			if (s_3net)
				CmBillingAndroid.Instance.Exit();
			else
				CmBillingAndroid.Instance.ExitWithUI();
		}
		else if (s_carrier == BillingSystemCarrier.BSC_CHINA_TELECOM) {
			// The Telecom SDK exit runs first, then the app quits.
			TelecomBillingAndroid.Instance.ExitApp();
			Application.Quit();
		}
		else
			Application.Quit();
	}
	
	public static void ViewMoreGames() {
		// This branch is checked before the platform test, so it opens the page on any platform.
		if (s_carrier == BillingSystemCarrier.BSC_CHINA_TELECOM)
			Application.OpenURL("http://wapgame.189.cn/hd/yx?CAF=20110041");
		else {
			if (Application.platform != RuntimePlatform.Android || s_carrier == BillingSystemCarrier.BSC_NONE)
				return;
			
			// Other carriers have no more-games action.
			if (s_carrier == BillingSystemCarrier.BSC_CHINA_MOBILE)
				CmBillingAndroid.Instance.ViewMoreGames();
		}
	}
	
	public static bool IsMusicVolumeControlledByCarrier() {
		if (s_3net)
			return false;
		
		// Under s_3net this never returns true. Otherwise it is true only on Android with carrier
		// BSC_CHINA_MOBILE.
		return (Application.platform == RuntimePlatform.Android && s_carrier != BillingSystemCarrier.BSC_NONE && 
			s_carrier == BillingSystemCarrier.BSC_CHINA_MOBILE);
	}
	
	public static bool IsMusicEnabled() {
		if (Application.platform != RuntimePlatform.Android || s_carrier == BillingSystemCarrier.BSC_NONE)
			return true;

		// Only the CM SDK is asked. Every other case reports music as enabled.
		if (s_carrier == BillingSystemCarrier.BSC_CHINA_MOBILE)
			return CmBillingAndroid.Instance.IsMusicEnabled();
		
		return true;
	}
}
