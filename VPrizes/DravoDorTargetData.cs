/// <summary>
/// Gender codes for targeting data, with male as 1 and female as 2.
/// </summary>
public enum DravoDorTargetData
{
	GENDER_MALE = 1,
	GENDER_FEMALE = 2
}
