/// <summary>
/// 支付SDK定义
/// </summary>
public enum PaySDK
{
	/// <summary>
	/// Members take 0, 1, 2 in order; the first is the default when unset.
	/// </summary>
	CMGame,
	SkyPay,
	UniPay,
}
