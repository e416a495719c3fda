/// <summary>
/// Each value is its index shifted into the top byte: levelUp is 5 &lt;&lt; 24.
/// </summary>
public enum TutorialType
{
	empty = 0x00000000,		// 비어있는 버튼
	lobby = 0x01000000,		// 로비
	beforeDungeon = 0x02000000, // 던전입장전
	intoDungeon = 0x03000000, 
	button = 0x04000000,		// 버튼 클릭
	levelUp = 0x05000000,		// Level UP
}
