namespace LanraZo
{
	/// <summary>
	/// No explicit values: Dev is 0, QA 1, Live 2, in declaration order.
	/// </summary>
	public enum eServerType
	{
		Dev,
		QA,
		Live,
	};

} // end of namespace
