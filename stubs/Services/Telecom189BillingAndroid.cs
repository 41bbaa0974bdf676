// Stand-in for the Telecom 189 billing SDK: purchases answer unpaid.
public class Telecom189BillingAndroid : CarrierBillingAndroid<Telecom189BillingAndroid>
{
	public void InitializeApp()
	{
		Log("InitializeApp");
	}

	public void DoBilling(string _item_name, string _item_code, string _price)
	{
		Log("DoBilling " + _item_code);
		SendResult("0_BillingSystem", "OnBillingResult", RESULT_FAILED);
	}
}
