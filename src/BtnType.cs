/// <summary>
/// Which buttons a message box shows: none, a single confirm, or confirm and cancel.
/// </summary>
public enum BtnType
{
	None = 0,
	OneBTN,
	TwoBTN,
}
