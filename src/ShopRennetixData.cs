/*
 * Holds the data for one purchasable item: coins, price, a one-time flag, a preferences name, a
 * bought flag, and per-carrier IDs and names. GetItemName builds a localized label, formatting the
 * coin count for the three coin item IDs, and GetCarrierItemID picks the ID matching the current
 * billing carrier on Android.
 */
using System;
using UnityEngine;

/// ShopData has all the data required for an IAP item:
/// - IAP Unique ID.
/// - Amount of coins and price
/// - It it is one_time buy
/// - Configuration preference name
/// - If it bougth or not...
/// - Item IDs and names for the carrier billing systems
[Serializable]
public class ShopRennetixData
{
    public string item_id;
    public int coins;
    public float rm_price;
    public bool one_time;
    public string prefs_name;
    public bool bought;

    public string china_mobile_id;
    public string china_unicom_id;
    public string china_telecom_id;

    public string item_name;
    public string telecom_fee_name;
    public string telecom_description;

    public string unicom_item_name;
    public string china_ct189_id;
    public string ct189_item_name;
    public string china_mm_id;

    public ShopRennetixData(
        string _item_id, 
        string _item_name, 
        int _coins,
        float _rm_price,
        bool _one_time,
        string _prefs_name,
        string _china_mobile_id,
        string _china_unicom_id,
        string _china_telecom_id,
        string _telecom_fee_name,
        string _telecom_description,
        string _unicom_item_name,
        string _china_ct189_id,
        string _ct189_item_name,
        string _china_mm_id
        )
    {

        item_id = _item_id;
        item_name = _item_name;
        coins = _coins;
        rm_price = _rm_price;
        one_time = _one_time;
        prefs_name = _prefs_name;
        china_mobile_id = _china_mobile_id;
        china_unicom_id = _china_unicom_id;
        china_telecom_id = _china_telecom_id;
        telecom_fee_name = _telecom_fee_name;
        telecom_description = _telecom_description;
        unicom_item_name = _unicom_item_name;
        china_ct189_id = _china_ct189_id;
        ct189_item_name = _ct189_item_name;
        china_mm_id = _china_mm_id;
        // The full constructor takes no bought value, so every item built this way starts as not
        // bought.
        bought = false;
    }

    /// <summary>
    /// Leaves every field at its default: null strings, zero coins and price, and both flags false.
    /// </summary>
    public ShopRennetixData()
    {

    }

    public virtual string GetItemName()
    {
        if ((item_id == BillingSystem.BIT_COINS_1) ||
         (item_id == BillingSystem.BIT_COINS_2) ||
         (item_id == BillingSystem.BIT_COINS_3)
            )
        {
            // Splits off thousands and pads the rest to three digits; 12500 gives "12 500", 1005
            // gives "1 005", and 50 gives "050" with no thousands part.
            string coins_text = (coins < 1000 ? string.Empty : ((coins / 1000) + " ")) + (coins % 1000).ToString("d3");

            return string.Concat(TextsLibrary.LocalizeText("Coins:"), " ", coins_text);
        }
        else
        {
            // Non-coin items use item_name as the localization key.
            return TextsLibrary.LocalizeText(item_name);
        }
    }

    public virtual float GetItemPrice()
    {
        return rm_price;
    }

    public virtual string GetCarrierItemID()
    {
        if (Application.platform == RuntimePlatform.Android)
        {

            // Off Android, with no carrier, or with a carrier not listed below, control falls
            // through to the generic item_id.
            if (BillingSystem.s_carrier != BillingSystemCarrier.BSC_NONE)
            {
                // The matching carrier field is returned as stored, with no fallback to item_id if
                // it is empty.
                if (BillingSystem.s_carrier == BillingSystemCarrier.BSC_CHINA_MOBILE)
                    return china_mobile_id;
                else if (BillingSystem.s_carrier == BillingSystemCarrier.BSC_CHINA_UNICOM)
                    return china_unicom_id;
                else if (BillingSystem.s_carrier == BillingSystemCarrier.BSC_CHINA_TELECOM)
                    return china_telecom_id;
                else if (BillingSystem.s_carrier == BillingSystemCarrier.BSC_CHINA_CT189)
                    return china_ct189_id;
                else if (BillingSystem.s_carrier == BillingSystemCarrier.BSC_CHINA_MM)
                    return china_mm_id;
            }
        }

        return item_id;
    }
}
