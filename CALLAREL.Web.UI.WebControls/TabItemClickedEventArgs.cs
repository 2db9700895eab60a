/*
 * Carries the newly clicked tab item and the previously selected one to tab-click handlers, along
 * with a Cancel flag that starts false and that handlers may set.
 */
using System;

namespace CALLAREL.Web.UI.WebControls
{
	/// <summary>
	/// Summary description for TabItemClickedEventArgs.
	/// </summary>
	public class TabItemClickedEventArgs : EventArgs
	{
		private TabItem		selectedTabItem;
		private TabItem		lastSelectedTabItem;
		private bool		cancel = false;

		public TabItemClickedEventArgs(TabItem selectedTabItem, TabItem lastSelectedTabItem)
		{
			this.selectedTabItem = selectedTabItem;
			this.lastSelectedTabItem = lastSelectedTabItem;
		}

		public TabItem SelectedTabItem 
		{
			get {return selectedTabItem;}
		}

		public TabItem LastSelectedTabItem 
		{
			get {return lastSelectedTabItem;}
		}

		/// <summary>
		/// Cancel is the only member a handler can change; both tab items are fixed when the object
		/// is constructed.
		/// </summary>
		public bool Cancel 
		{
			get {return cancel;}
			set {cancel = value;}
		}

	}
}
