/*
 * A check box that also runs a bound command when tapped. A tap gesture toggles IsChecked itself
 * and then executes CheckedChangedCommand with CheckedChangedCommandParameter. If the command is
 * null or CanExecute returns false, it is skipped. Changing IsChecked through a binding or from
 * code does not run the command.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using System.Windows.Input;

namespace Lormenex.Mobile.Core.CustomElements
{
    public class CommandCheckBox : CheckBox
    {
        public CommandCheckBox()
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += TapGestureRecognizer_Tapped;
            GestureRecognizers.Add(tapGesture);
        }

        /// <summary>
        /// IsChecked is toggled before the command runs, so a command that reads IsChecked sees the
        /// new state.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
        {
            IsChecked = !IsChecked;
            RaiseCommand(CheckedChangedCommand, CheckedChangedCommandParameter);
        }

        /// <summary>
        /// This value is passed to both CanExecute and Execute.
        /// </summary>
        public object CheckedChangedCommandParameter
        {
            get => GetValue(CheckedChangedCommandParameterProperty);
            set => SetValue(CheckedChangedCommandParameterProperty, value);
        }

        public ICommand CheckedChangedCommand
        {
            get => (ICommand)GetValue(CheckedChangedCommandProperty);
            set => SetValue(CheckedChangedCommandProperty, value);
        }

        /// <summary>
        /// Neither property sets a default, so both start as null and a tap with no bound command
        /// only toggles the box.
        /// </summary>
        public static readonly BindableProperty CheckedChangedCommandParameterProperty =
            BindableProperty.Create(nameof(CheckedChangedCommandParameter), typeof(object), typeof(CommandCheckBox));


        public static readonly BindableProperty CheckedChangedCommandProperty =
            BindableProperty.Create(nameof(CheckedChangedCommand), typeof(ICommand), typeof(CommandCheckBox));

        #region Private methods
        

        /// <summary>
        /// Выполняет проверку на применимость команды и если всё нормально, выполняет команду.
        /// </summary>
        private void RaiseCommand(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        #endregion
    }
}
