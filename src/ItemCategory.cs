/// <summary>
/// Item categories; HEAD is the only one declared.
/// </summary>
public enum ItemCategory
{
	HEAD
}
