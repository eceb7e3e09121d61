// Stand-in for the EasyEditor inspector attributes (Visibility, Popup) and the Separator attribute (global namespace).
using System;

public class SeparatorAttribute : Attribute
{
	public SeparatorAttribute(string title) { }
}

namespace EasyEditor
{
	public class VisibilityAttribute : Attribute
	{
		public VisibilityAttribute(string id, object value) { }
	}

	public class PopupAttribute : Attribute
	{
		public PopupAttribute(params string[] choices) { }
	}
}
