/// <summary>
/// Pet grade letters; DungeonInfo maps grade 0 to C, 1 to B, 2 to A, 3 to S, 4 to SS.
/// </summary>
public enum PET_GRADE
{
	C = 0,
	B = 1,
	A = 2,
	S = 3,
	SS = 4,
	R = 5,
	RS = 6,
}
