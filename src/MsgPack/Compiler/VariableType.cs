namespace MsgPack.Compiler
{
	/// <summary>
	///		Defines varibale types.
	/// </summary>
	public enum VariableType
	{
		/// <summary>
		///		Local variable.
		/// </summary>
		Local,

		/// <summary>
		///		IL arg variable.
		/// </summary>
		Arg,
	}
}
