// Stand-in for the 3Net billing SDK: redeem codes answer unpaid, and the package name is this host's
// own, not a channel package of the game.
using System;

public class Net3BillingAndroid : CarrierBillingAndroid<Net3BillingAndroid>
{
	public void InitializeApp()
	{
		Log("InitializeApp");
	}

	public string GetPackageName()
	{
		return AppDomain.CurrentDomain.FriendlyName;
	}

	public void EnterRedeemCode()
	{
		Log("EnterRedeemCode");
		SendResult("0_BillingSystem", "OnRedeemResult", RESULT_FAILED);
	}
}
