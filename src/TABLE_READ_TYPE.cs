/// <summary>
/// Where XMLSingleton reads its tables: the editor's XML, the XML in Resources, or the packed
/// tables of the downloaded bundles.
/// </summary>
public enum TABLE_READ_TYPE
{
	EDITOR = 0,
	LOCAL_XML,
	LIVE_BIN,
}
