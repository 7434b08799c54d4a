public enum TriggerType
{
	Lag,
	InstantOnce,
	InstantMulti
}
