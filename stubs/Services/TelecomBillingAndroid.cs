// Stand-in for the China Telecom billing SDK: purchases answer unpaid.
public class TelecomBillingAndroid : CarrierBillingAndroid<TelecomBillingAndroid>
{
	public void InitializeApp()
	{
		Log("InitializeApp");
	}

	public void DoBilling(string _fee_name, string _description, string _item_id, bool _repeated)
	{
		Log("DoBilling " + _item_id);
		SendResult("0_BillingSystem", "OnBillingResult", RESULT_FAILED);
	}

	public void ExitApp()
	{
		Log("ExitApp");
	}
}
