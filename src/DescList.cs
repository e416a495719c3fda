/// <summary>
/// Codes of the skill table's columns, as the skill handlers compare them.
/// </summary>
public class DescList
{
	public class SKILL_TYPE
	{
		/// <summary> skillKind of attack skills whose damage and heal scale with the hero's level. </summary>
		public const int ALLOW_ATTACK = 6;
	}
}
