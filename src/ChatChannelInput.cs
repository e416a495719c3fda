/// <summary>
/// The chat channel the player is in; empty until the first connection picks the user channel.
/// </summary>
public class ChatChannelInput
{
	public static string channelUrl = string.Empty;
}
