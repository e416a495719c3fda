/// <summary>
/// How a combo skill came to be open: loaded as open from the server, or found in this session
/// and not yet sent.
/// </summary>
public enum ComboSkillUnlockType
{
	already,
	nowUnlock,
}
