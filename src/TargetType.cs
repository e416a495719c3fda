/// <summary>
/// Whose ability is worked out: a hero's job (CreatureType) or a pet (CharacterType).
/// </summary>
public enum TargetType
{
	CharacterType,
	CreatureType,
}
