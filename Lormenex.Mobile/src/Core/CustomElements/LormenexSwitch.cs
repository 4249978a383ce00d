/*
 * Extends the switch so each toggle hands its new on/off value to a bindable command, which the
 * constructor wires through the Toggled event.
 */
using System.Windows.Input;

namespace Lormenex.Mobile.Core.CustomElements
{
    /// <summary>
    /// Switch that also runs a bound command when toggled, passing the new state.
    /// </summary>
    public class LormenexSwitch : Switch
    {
        public static readonly BindableProperty ToggledChangeCommandProperty =
            BindableProperty.Create(nameof(ToggledChangeCommand), typeof(ICommand), typeof(LormenexSwitch));

        public ICommand ToggledChangeCommand { get => (ICommand)GetValue(ToggledChangeCommandProperty); set => SetValue(ToggledChangeCommandProperty, value); }

        public LormenexSwitch()
        {
            Toggled += (s, e) =>
            {
                // Runs only when a command is bound and CanExecute accepts the new value; with no
                // command bound, the comparison with true is false and nothing runs.
                if (ToggledChangeCommand?.CanExecute(e.Value) == true)
                    ToggledChangeCommand.Execute(e.Value);
            };
        }
    }
}
