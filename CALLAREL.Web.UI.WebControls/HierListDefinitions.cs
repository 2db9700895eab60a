using System.Web.UI;


namespace CALLAREL.Web.UI.WebControls {
	#region Enums 
	/// <summary>
	///  Set up the types of Lists available for creation.  These are the exact same one's found in HTML (See MSDN)
	/// </summary>
	public enum HierListType {
		/// <summary>Ordered list</summary>
		Ordered=1, 
		/// <summary>Unordered list</summary>
		Unordered=2
	}
	#endregion Enums

	#region EventHandlers
  
	/// <summary>
	///  Represents the method that handles the UlItemComplete Event.  The sender is the HierList "root" of the
	///  control tree.
	/// </summary>
	public delegate void HierItemClickedHandler(object sender, HierItemEventArgs e);

	/// <summary>
	///  Represents the method that will load the view state of an object. In the normal use of the HierList
	///  the user should not need to use this delegate as the HierList control itemplate processing absorbs this event.
	///  Howerver, if you create a UlItem (TreeListItem or your own derived class) and add it to the collection of a
	///  HierList the user of the HierList control must supply the viewstate processing routines.
	/// </summary>
	public delegate void ViewStateEventHandler(object sender, ViewStateEventArgs e);

	#endregion EventHandlers
}
