/// <summary>
/// How a tutorial step shows its message (table column TT_messageType).
/// </summary>
public enum TutorialMessageType
{
	empty = 0,
	dialog,
	talk,
	notify,
	mission,
	showArrow,
	noTouch,
}
