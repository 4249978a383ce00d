/*
 * Code-behind for a MAUI resource dictionary whose resources come from its paired XAML.
 */
using Microsoft.Maui.Controls;

namespace SyroNex.TabView;

public partial class TabViewStyle : ResourceDictionary
{
	public TabViewStyle()
	{
		// Loads the XAML-declared resources; without this call the dictionary stays empty.
		InitializeComponent();
	}
}
