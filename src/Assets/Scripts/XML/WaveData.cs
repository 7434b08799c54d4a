public enum WaveType
{
	Rand,
	Specific,
}
