// Stand-in for the MM billing SDK: purchases answer unpaid.
public class MMBillingAndroid : CarrierBillingAndroid<MMBillingAndroid>
{
	public void DoBilling(string _pay_code)
	{
		Log("DoBilling " + _pay_code);
		SendResult("0_BillingSystem", "OnBillingResult", RESULT_FAILED);
	}
}
