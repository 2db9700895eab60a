using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Security.Principal;
using System.Web;
using System.Web.UI;

namespace CALLAREL.Web.UI.WebControls
{
	/// <summary>
	/// Specifies the data binding for a node in a <see cref="HierList"/> control.
	/// </summary>
	[
	AspNetHostingPermission(SecurityAction.LinkDemand, Level=AspNetHostingPermissionLevel.Minimal),
	DefaultProperty("TextField")
	]
	public class HierListItemBinding : IStateManager, ICloneable, IDataSourceViewSchemaAccessor
	{
		internal void SetDirty()
		{
			// Marking the whole bag dirty makes every stored entry part of the next saved state,
			// including entries set before tracking began.
			ViewState.SetDirty(true);
		}

		object ICloneable.Clone()
		{
			// Properties are copied one by one through their getters, so unset entries arrive in
			// the copy as stored defaults. Text and Value are read after their mutual fallback, so
			// a source with only Text set gives a copy with both Text and Value stored. Enabled
			// and Selectable are copied as true when they were unset. The schema object and the
			// tracking state are not copied.
			HierListItemBinding newBinding = new HierListItemBinding();
			newBinding.DataMember = DataMember;
			newBinding.Depth = Depth;
			newBinding.Enabled = Enabled;
			newBinding.EnabledField = EnabledField;
			newBinding.FormatString = FormatString;
			newBinding.NavigateUrl = NavigateUrl;
			newBinding.NavigateUrlField = NavigateUrlField;
			newBinding.Selectable = Selectable;
			newBinding.SelectableField = SelectableField;
			newBinding.Target = Target;
			newBinding.TargetField = TargetField;
			newBinding.Text = Text;
			newBinding.TextField = TextField;
			newBinding.ToolTip = ToolTip;
			newBinding.ToolTipField = ToolTipField;
			newBinding.Value = Value;
			newBinding.ValueField = ValueField;
			return newBinding;
		}

		void IStateManager.LoadViewState(object state)
		{
			// Nothing is loaded for null state, so the bag is not created without need.
			if (state != null)
			{
				((IStateManager)ViewState).LoadViewState(state);
			}
		}

		object IStateManager.SaveViewState()
		{
			// Reading the field instead of the ViewState property avoids creating an empty bag
			// just to save it. When no property was ever touched, null is saved.
			if (_viewState != null)
			{
				return ((IStateManager)_viewState).SaveViewState();
			}
			return null;
		}

		void IStateManager.TrackViewState()
		{
			_isTrackingViewState = true;
			// The flag is set first so that a bag created later by the ViewState property starts
			// tracking too. An existing bag is switched on here directly.
			if (_viewState != null)
			{
				((IStateManager)_viewState).TrackViewState();
			}
		}

		/// <summary>
		/// Returns the name of the data member to which the <see cref="HierListItem"/> is bound.
		/// </summary>
		/// <returns>The name of the data member bound to the item.</returns>
		public override string ToString()
		{
			// The DataMember is returned when one is set. Otherwise a fixed placeholder string is
			// returned, so the result is never empty.
			if (!String.IsNullOrEmpty(DataMember))
			{
				return DataMember;
			}
			return "TreeNodeBinding_EmptyBindingText";
		}

		#region Properties

		/// <summary>
		/// Gets or sets the name of the bound data item.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The data member to bind to in the data source")
		]
		public string DataMember
		{
			get
			{
				object obj = ViewState["DataMember"];
				if (obj == null)
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["DataMember"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the depth level of the <see cref="HierListItem"/> from the root.
		/// </summary>
		[
		Category("Data"),
		DefaultValue((int)-1),
		Description("The depth level of the list item from the root."),
		TypeConverter("System.Web.UI.Design.WebControls.TreeNodeBindingDepthConverter, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
		]
		public int Depth
		{
			get
			{
				object obj = ViewState["Depth"];
				if (obj == null)
				{
					// -1 is returned when no depth has been stored, which matches the declared
					// default value.
					return -1;
				}
				return (int)obj;
			}
			set
			{
				ViewState["Depth"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the enabled value to apply to the <see cref="HierListItem"/> that matches the data binding criteria.
		/// </summary>
		[
		Category("Databindings"),
		DefaultValue((string)null),
		Description("The enabled value to apply to the matching list item.")
		]
		public bool? Enabled
		{
			get
			{
				object obj = ViewState["Enabled"];
				// A stored value comes back as true or false, and an unset entry reads as true.
				// Because the getter never returns null, assigning null through the setter reads
				// back as true.
				if (obj != null)
				{
					return (bool)obj;
				}
				return true;
			}
			set
			{
				ViewState["Enabled"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data source field to use for the <see cref="HierListItem"/> Enabled property.
		/// </summary>
		[
		Category("DefaultProperties"),
		DefaultValue(""),
		Description("The data source field to use for the item Enabled property."),
		TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
		]
		public string EnabledField
		{
			get
			{
				object obj = ViewState["EnabledField"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}
			set
			{
				ViewState["EnabledField"] = value;
			}
		}

		#region FormatString

		/// <summary>
		/// Gets or sets the format to apply to the <see cref="HierListItem"/> text.
		/// </summary>
		[
		Category("Databindings"),
		DefaultValue(""),
		Description("The format applied to the item text."),
		Localizable(true)
		]
		public string FormatString
		{
			get
			{
				object obj = ViewState["FormatString"];
				if (obj == null)
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["FormatString"] = value;
			}
		}

		#endregion

		#region NavigateUrl

		/// <summary>
		/// Gets or sets the URL to apply to the <see cref="HierListItem"/> that matches the data binding criteria.
		/// </summary>
		[
		Editor("System.Web.UI.Design.UrlEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)),
		Category("DefaultProperties"),
		DefaultValue(""),
		Description("The URL to apply to the matching list item."),
		UrlProperty
		]
		public string NavigateUrl
		{
			get
			{
				object obj = ViewState["NavigateUrl"];
				if (obj == null)
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["NavigateUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data source field to use for the <see cref="HierListItem"/> NavigateUrl property.
		/// </summary>
		[
		Category("Databindings"),
		DefaultValue(""),
		Description("The data source field to use for the item NavigateUrl property."),
		TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
		]
		public string NavigateUrlField
		{
			get
			{
				object obj = ViewState["NavigateUrlField"];
				if (obj == null)
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["NavigateUrlField"] = value;
			}
		}

		#endregion

		#region Selectable

		/// <summary>
		/// Gets or sets whether the list item can be selected.
		/// </summary>
		[
		Category("DefaultProperties"),
		DefaultValue(true),
		Description("Whether the list item can be selected.")
		]
		public bool? Selectable
		{
			get
			{
				object obj = ViewState["Selectable"];
				// Like Enabled, this reads as true when nothing is stored, so a null assignment is
				// indistinguishable from true on the next read.
				if (obj != null)
				{
					return (bool)obj;
				}
				return true;
			}
			set
			{
				ViewState["Selectable"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data source field to use for the <see cref="HierListItem"/> Selectable property.
		/// </summary>
		[
		Description("The data source field to use for the item Selectable property."),
		Category("Databindings"),
		DefaultValue(""),
		TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
		]
		public string SelectableField
		{
			get
			{
				object obj = ViewState["SelectableField"];
				if (obj != null)
				{
					return (string)obj;
				}
				return string.Empty;
			}
			set
			{
				ViewState["SelectableField"] = value;
			}
		}

		#endregion

		#region Target

		/// <summary>
		/// Gets or sets the target to apply to the <see cref="HierListItem"/> Url that matches the data binding criteria.
		/// </summary>
		[
		Category("DefaultProperties"),
		DefaultValue(""),
		Description("The target to apply to the matching list item URL.")
		]
		public string Target
		{
			get
			{
				object obj = ViewState["Target"];
				if (obj == null)
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["Target"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data source field to use for the <see cref="HierListItem"/> Target property.
		/// </summary>
		[
		Category("Databindings"),
		DefaultValue(""),
		Description("The data source field to use for the item Target property."),
		TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
		]
		public string TargetField
		{
			get
			{
				// The cast happens before the null check. A non-string entry under this key would
				// throw here rather than fall back to empty.
				string targetField = (string)ViewState["TargetField"];
				if (targetField == null)
				{
					return string.Empty;
				}
				return targetField;
			}
			set
			{
				ViewState["TargetField"] = value;
			}
		}

		#endregion

		#region Text

		/// <summary>
		/// Gets or sets the text to apply to the <see cref="HierListItem"/> that matches the data binding criteria.
		/// </summary>
		[
		Category("DefaultProperties"),
		DefaultValue(""),
		Description("The text to apply to the matching list item."),
		Localizable(true)
		]
		public string Text
		{
			get
			{
				object obj = ViewState["Text"];
				// When no Text has been set, the stored Value is used instead, and Value falls
				// back to Text in the same way. Setting only one of the two therefore makes both
				// read the same string, and empty is returned only when neither is set.
				if ((obj == null) && ((obj = ViewState["Value"]) == null))
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data source field to use for the <see cref="HierListItem"/> Text property.
		/// </summary>
		[
		Category("Databindings"),
		DefaultValue(""),
		Description("The data source field to use for the item Text property."),
		TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
		]
		public string TextField
		{
			get
			{
				object obj = ViewState["TextField"];
				if (obj == null)
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["TextField"] = value;
			}
		}

		#endregion

		#region ToolTip

		/// <summary>
		/// Gets or sets the tool tip to apply to the <see cref="HierListItem"/> that matches the data binding criteria.
		/// </summary>
		[
		Category("DefaultProperties"),
		DefaultValue(""),
		Description("The tool tip to apply to the matching list item."),
		Localizable(true)
		]
		public string ToolTip
		{
			get
			{
				object obj = ViewState["ToolTip"];
				if (obj == null)
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["ToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data source field to use for the <see cref="HierListItem"/> ToolTip property.
		/// </summary>
		[
		Category("Databindings"),
		DefaultValue(""),
		Description("The data source field to use for the item ToolTip property."),
		TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
		]
		public string ToolTipField
		{
			get
			{
				object obj = ViewState["ToolTipField"];
				if (obj == null)
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["ToolTipField"] = value;
			}
		}

		#endregion

		#region Value

		/// <summary>
		/// Gets or sets the value to apply to the <see cref="HierListItem"/> that matches the data binding criteria.
		/// </summary>
		[
		Category("DefaultProperties"),
		DefaultValue(""),
		Description("The value to apply to the matching list item."),
		Localizable(true)
		]
		public string Value
		{
			get
			{
				object obj = ViewState["Value"];
				// This mirrors the Text getter. If Value is unset, the stored Text is returned, so
				// a binding with only Text set reports that text as its value.
				if ((obj == null) && ((obj = ViewState["Text"]) == null))
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["Value"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data source field to use for the <see cref="HierListItem"/> Value property.
		/// </summary>
		[
		Category("Databindings"),
		DefaultValue(""),
		Description("The data source field to use for the item Value property."),
		TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
		]
		public string ValueField
		{
			get
			{
				object obj = ViewState["ValueField"];
				if (obj == null)
				{
					return string.Empty;
				}
				return (string)obj;
			}
			set
			{
				ViewState["ValueField"] = value;
			}
		}
		#endregion

		#endregion

		object IDataSourceViewSchemaAccessor.DataSourceViewSchema
		{
			get
			{
				// The schema object is kept in a field, apart from the bag, so it is never saved
				// in view state.
				return _dataSourceViewSchema;
			}
			set
			{
				_dataSourceViewSchema = value;
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				// This reports the flag set by TrackViewState, even when no bag has been created
				// yet.
				return _isTrackingViewState;
			}
		}

		#region private

		private StateBag ViewState
		{
			get
			{
				// The bag is created only on first access, so a binding whose properties are never
				// touched carries no view state. If tracking already started before the bag
				// existed, the new bag is put into tracking mode here. Without that, values set
				// after TrackViewState would not be marked dirty and would be lost on postback.
				if (_viewState == null)
				{
					_viewState = new StateBag();
					if (_isTrackingViewState)
					{
						((IStateManager)_viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		private bool _isTrackingViewState;
		private StateBag _viewState;
		private object _dataSourceViewSchema;
		#endregion
	}
}
