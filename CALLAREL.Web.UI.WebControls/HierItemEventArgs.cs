using System.Security.Permissions;
using System.Web;
using System.Web.UI.WebControls;

namespace CALLAREL.Web.UI.WebControls
{
	/// <summary>
	/// Provides data for events raised for a <see cref="HierListItem"/> of a <see cref="HierList"/>.
	/// </summary>
	public class HierItemEventArgs : CommandEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HierItemEventArgs" /> class.
		/// </summary>
		/// <param name="sourceItem">A <see cref="HierListItem" /> that represents the <see cref="HierListItem" /> to process.</param>
		public HierItemEventArgs(HierListItem sourceItem)
			: base("", sourceItem.Value)
		{
			this.SourceItem = sourceItem;
		}

		// Properties
		/// <summary>
		/// Gets the source item.
		/// </summary>
		/// <value>The source item.</value>
		public HierListItem SourceItem
		{
			get; private set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to cancel the event.
		/// </summary>
		/// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
		public bool Cancel
		{
			// This starts as false. Handlers set it to true to ask the raiser to skip the pending
			// change.
			get;set;
		}
	}
}
