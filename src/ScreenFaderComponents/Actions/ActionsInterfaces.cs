namespace ScreenFaderComponents.Actions
{
/// <summary>
/// Simple Action interface
/// </summary>
	public interface IAction
	{
		void Execute();
/// <summary>
/// Denotes if the Action has finished execution
/// </summary>
		bool Completed
		{
			get;
			set;
		}
	}
/// <summary>
/// Denotes the Action interface, allowing a getter/caller to pass parameters
/// </summary>
	public interface IParametrizedAction
	{
		/// <summary>
		/// The interface fixes no argument count or types; a call with no arguments passes an empty
		/// array.
		/// </summary>
		void Execute (params object[] args);
/// <summary>
/// Denotes if the Action has finished execution
/// </summary>
		bool Completed {get; set;}
	}
}
