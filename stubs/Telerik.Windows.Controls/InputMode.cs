// Stand-in for Telerik's InputMode (outside code): what a RadDatePicker asks for; this stand-in picks dates.
namespace Telerik.Windows.Controls
{
    public enum InputMode
    {
        DatePicker
    }
}
