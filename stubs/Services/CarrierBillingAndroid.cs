// Stand-in for what the six carrier billing SDKs (China Mobile, China Telecom, Telecom 189, China
// Unicom, 3Net, MM) share: no carrier service is reachable here, so every purchase and redeem comes
// back unpaid, by message to the game's object, as the SDKs send their results.
using UnityEngine;

public abstract class CarrierBillingAndroid<T> where T : new()
{
	public static readonly T Instance = new T();

	// What the SDKs other than China Mobile's answer for a payment or redeem that did not go through.
	protected const string RESULT_FAILED = "0";

	protected static void SendResult(string _object_name, string _method_name, string _result)
	{
		GameObject receiver = GameObject.Find(_object_name);

		if (receiver)
			receiver.SendMessage(_method_name, _result);
	}

	protected void Log(string _call)
	{
		Debug.Log(typeof(T).Name + "." + _call + ": no carrier service here");
	}
}
