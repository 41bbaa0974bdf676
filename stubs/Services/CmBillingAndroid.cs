// Stand-in for the China Mobile billing SDK: purchases answer unpaid ("<item>|0"), nothing is
// activated, music is on, and exiting ends the app as the SDK does.
using UnityEngine;

public class CmBillingAndroid : CarrierBillingAndroid<CmBillingAndroid>
{
	public void InitializeApp()
	{
		Log("InitializeApp");
	}

	// The carrier's sound setting; without the carrier's menu it stays on.
	public bool IsMusicEnabled()
	{
		return true;
	}

	public bool GetActivateFlag(string _billing_index)
	{
		return false;
	}

	// The result goes to the object and method the game names, as "<billing index>|<code>"; code 0 is
	// a failed payment.
	public void DoBilling(bool _use_sms, bool _repeated, string _billing_index, string _object_name, string _method_name)
	{
		Log("DoBilling " + _billing_index);
		SendResult(_object_name, _method_name, _billing_index + "|0");
	}

	public void Exit()
	{
		Application.Quit();
	}

	// The SDK's confirmation screen cannot show here; the app ends as after a confirmed exit.
	public void ExitWithUI()
	{
		Application.Quit();
	}

	public void ViewMoreGames()
	{
		Log("ViewMoreGames");
	}
}
