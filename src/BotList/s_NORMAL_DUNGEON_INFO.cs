/*
 * Groups eight integer fields about a normal dungeon run into one value-type struct.
 */
namespace BotList
{
	public struct s_NORMAL_DUNGEON_INFO
	{
		public int deckNo;
		public int FriendCode;
		public int dungeonIdx;
		public int goldDiv;
		public int expDiv;
		public int speedDiv;
		public int dungeon_mode;
		public int dungeon_clear_code;
	};

} // end of namespace
