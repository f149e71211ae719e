using ValreNex.OptionNavigator.Models.DataProvider;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
	/// <summary>
	/// This will be replaced by the write protected DataProvider file
	/// </summary>
	public class OptionDataProvider
	{
		#region Constructor

		/// <summary>
		/// The config is accepted and ignored; this type holds no state.
		/// </summary>
		public OptionDataProvider( DataProviderConfig config )
		{
		}

		#endregion // Constructor
	}
}
