// Stand-in for the result codes NIAPSample.cs compares the game server's merchant answers with (the same values EventStore.cs checks as 100 and 1121).
public enum ERR
{
	OK = 100,
	PURCHASE_DUPLICATED_NONCE = 1121,
}
