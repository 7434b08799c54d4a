/// <summary>
/// Wave mode: Random (0, the default) or Specific (1).
/// </summary>
public enum WaveType
{
	Random,
	Specific,
}
