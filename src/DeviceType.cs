/// <summary>
/// Device kinds; only ANDROID is declared.
/// </summary>
public enum DeviceType
{
	ANDROID
}
