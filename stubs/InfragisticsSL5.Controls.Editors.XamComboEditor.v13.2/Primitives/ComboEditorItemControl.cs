// Stand-in for Infragistics' XamComboEditor (outside code): the check box that shows an item in the drop-down.
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Editors.Primitives
{
	/// <summary>Shows a <see cref="ComboEditorItem"/> in the drop-down: its text and, checked, its selection.</summary>
	public class ComboEditorItemControl : CheckBox
	{
		public ComboEditorItemControl(ComboEditorItem item, string text, bool showCheckBox)
		{
			Content = text;
			DataContext = item;
			Margin = new System.Windows.Thickness(2);
			SetBinding(IsCheckedProperty, new Binding("IsSelected") { Mode = BindingMode.TwoWay });
			if (!showCheckBox)
				Template = (System.Windows.Controls.ControlTemplate)System.Windows.Markup.XamlReader.Parse(
					"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType='CheckBox'>"
					+ "<Border x:Name='b' Background='Transparent' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'><ContentPresenter Margin='2,0' /></Border>"
					+ "<ControlTemplate.Triggers><Trigger Property='IsChecked' Value='True'><Setter TargetName='b' Property='Background' Value='LightSteelBlue' /></Trigger></ControlTemplate.Triggers>"
					+ "</ControlTemplate>");
		}
	}
}
