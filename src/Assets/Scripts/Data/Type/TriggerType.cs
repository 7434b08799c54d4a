/// <summary>
/// Three trigger modes; AfterCollide is zero and hence the default.
/// </summary>
public enum TriggerType
{
	AfterCollide,
	InstantOnce,
	InstantMulti
}
