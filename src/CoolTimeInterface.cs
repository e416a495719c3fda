/// <summary>
/// A cooldown that the global cooldown manager can start and the creatures can ask about.
/// </summary>
public interface CoolTimeInterface
{
	bool is_Useable();
	void startCoolTime();
}
