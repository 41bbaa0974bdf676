// Stand-in for the China Unicom billing SDK: purchases answer unpaid.
public class UnicomBillingAndroid : CarrierBillingAndroid<UnicomBillingAndroid>
{
	public void DoBilling(string _item_name, string _price, string _item_id)
	{
		Log("DoBilling " + _item_id);
		SendResult("0_BillingSystem", "OnBillingResult", RESULT_FAILED);
	}
}
