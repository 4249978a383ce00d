/*
 * Shows one selectable filter entry as a reusable view, with a frame, a name label, a count label,
 * a checkbox and a loading indicator. Each display value is a two-way bindable property, and its
 * change callback copies the new value into the matching named child, so bindings drive the
 * visuals. User input goes back out in two ways. Ticking the checkbox updates Checked, raises
 * CheckedChanged and then runs CheckedChangedCommand with the group and element ids. Tapping the
 * frame runs TappedCommand with TappedCommandParameter.
 */
using System.Windows.Input;
using Lormenex.Mobile.Models.CommandParameters;
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views.VisualComponents;

public partial class CarFilterGroupElement : BaseContentView
{
    /// <summary>
    /// Every property binds two-way by default, and change callbacks run only when a value differs
    /// from the current one. Defaults such as gray here are therefore not pushed into the children
    /// until a different value arrives.
    /// </summary>
    public static readonly BindableProperty BackgroundColorProperty =
        BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(CarFilterGroupElement), Colors.Gray, BindingMode.TwoWay, null, BackgroundColorChenged);
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(CarFilterGroupElement), string.Empty, BindingMode.TwoWay, null, TextChenged);
    public static readonly BindableProperty LoadingProperty =
        BindableProperty.Create(nameof(Loading), typeof(bool), typeof(CarFilterGroupElement), false, BindingMode.TwoWay, null, LoadingChenged);
    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CarFilterGroupElement), Colors.Black, BindingMode.TwoWay, null, TextColorChenged);
    /// <summary>
    /// GroupId and ElementId have no callback; they are read only when the checkbox changes, to
    /// build the command parameter.
    /// </summary>
    public static readonly BindableProperty GroupIdProperty =
       BindableProperty.Create(nameof(GroupId), typeof(int), typeof(CarFilterGroupElement), 0, BindingMode.TwoWay, null, null);
    public static readonly BindableProperty ElementIdProperty =
        BindableProperty.Create(nameof(ElementId), typeof(int), typeof(CarFilterGroupElement), 0, BindingMode.TwoWay, null, null);
    public static readonly BindableProperty ObjectCountProperty =
       BindableProperty.Create(nameof(ObjectCount), typeof(int), typeof(CarFilterGroupElement), 0, BindingMode.TwoWay, null, ObjectCountChenged);
    /// <summary>
    /// Passed unchanged to TappedCommand on a frame tap; null is allowed and reaches CanExecute as
    /// null.
    /// </summary>
    public static readonly BindableProperty TappedCommandParameterProperty =
        BindableProperty.Create(nameof(TappedCommandParameter), typeof(object), typeof(CarFilterGroupElement), null, BindingMode.TwoWay, null, null);
    public static readonly BindableProperty CheckedChangedCommandProperty =
        BindableProperty.Create(nameof(CheckedChangedCommand), typeof(ICommand), typeof(CarFilterGroupElement), null, BindingMode.TwoWay, null, null);
    public static readonly BindableProperty TappedCommandProperty =
       BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(CarFilterGroupElement), null, BindingMode.TwoWay, null, null);
    public static readonly BindableProperty CheckedProperty =
         BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CarFilterGroupElement), false, BindingMode.TwoWay, null, CheckedChenged);
    public CarFilterGroupElement()
	{
		InitializeComponent();
	}
    /// <summary>
    /// Raised with EventArgs.Empty after Checked has been updated from the checkbox, so handlers
    /// can read the new state.
    /// </summary>
    public event EventHandler CheckedChanged;
    public int GroupId
    {
        get => (int)GetValue(GroupIdProperty);
        set => SetValue(GroupIdProperty, value);
    }
    public int ElementId
    {
        get => (int)GetValue(ElementIdProperty);
        set => SetValue(ElementIdProperty, value);
    }
    public int ObjectCount
    {
        get => (int)GetValue(ObjectCountProperty);
        set => SetValue(ObjectCountProperty, value);
    }
    public Color BackgroundColor
    {
        get => (Color)GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }
    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
    public bool Checked
    {
        get => (bool)GetValue(CheckedProperty);
        set => SetValue(CheckedProperty, value);
    }
    public bool Loading
    {
        get => (bool)GetValue(LoadingProperty);
        set => SetValue(LoadingProperty, value);
    }
    public object TappedCommandParameter
    {
        get => GetValue(TappedCommandParameterProperty);
        set => SetValue(TappedCommandParameterProperty, value);
    }
    public ICommand CheckedChangedCommand
    {
        get => (ICommand)GetValue(CheckedChangedCommandProperty);
        set => SetValue(CheckedChangedCommandProperty, value);
    }
    public ICommand TappedCommand
    {
        get => (ICommand)GetValue(TappedCommandProperty);
        set => SetValue(TappedCommandProperty, value);
    }

    /// <summary>
    /// Order matters: Checked is written first, so event subscribers and the command see the new
    /// state. Writing Checked runs CheckedChenged, which assigns the same value back to the
    /// checkbox, so the box does not change again. Example: ticking the box with GroupId 3 and
    /// ElementId 7 runs the command with GroupCommandParameters(3, 7, true).
    /// </summary>
    private void LormenexCheckboxCheckedChanged(object sender, EventArgs e)
    {
        if (sender is CheckBox c)
        {
            Checked = c.IsChecked;
            OnCheckedChanged();
            RaiseCommand(CheckedChangedCommand, new GroupCommandParameters(GroupId, ElementId, groupCheck.IsChecked));
        }
    }
    private void FrameTapped(object sender, EventArgs e)
    {
        RaiseCommand(TappedCommand, TappedCommandParameter);
    }

    /// <summary>
    /// Each callback below re-assigns its own property, which BindableObject ignores as an equal
    /// value, so it does not recurse. It then forwards the value to the named child, here the
    /// frame.
    /// </summary>
    private static void BackgroundColorChenged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CarFilterGroupElement c)
        {
            c.BackgroundColor = (Color)newValue;
            c.frmMain.BackgroundColor = (Color)newValue;
        }
    }
    /// <summary>
    /// newValue may be null, in which case null is passed on to the label.
    /// </summary>
    private static void TextChenged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CarFilterGroupElement c)
        {
            c.Text = newValue?.ToString();
            c.lblGroupName.Text = newValue?.ToString();
        }
    }
    private static void TextColorChenged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CarFilterGroupElement c)
        {
            c.TextColor = (Color)newValue;
            c.lblGroupName.TextColor = (Color)newValue;
        }
    }
    private static void CheckedChenged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CarFilterGroupElement c)
        {
            c.Checked = (bool)newValue;
            c.groupCheck.IsChecked = (bool)newValue;
        }
    }
    /// <summary>
    /// Drives the loading indicator: true starts it running, false stops it.
    /// </summary>
    private static void LoadingChenged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CarFilterGroupElement c)
        {
            c.Loading = (bool)newValue;
            c.loadingIndicator.IsRunning = (bool)newValue;
        }
    }
    /// <summary>
    /// newValue is a boxed int and never null, so ToString needs no check: a count of 12 shows as
    /// "12". The default 0 is not written to the label until a different count is set.
    /// </summary>
    private static void ObjectCountChenged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CarFilterGroupElement c)
        {
            c.ObjectCount = (int)newValue;
            c.lblCarCount.Text = newValue.ToString();
        }
    }
    /// <summary>
    /// Shared by both input handlers: a null command or a false CanExecute skips the call, so the
    /// view works with no command bound.
    /// </summary>
    private void RaiseCommand(ICommand command, object parameter)
    {
        if (command != null && command.CanExecute(parameter))
        {
            command.Execute(parameter);
        }
    }
    /// <summary>
    /// Null-conditional invoke, so raising the event with no subscribers does nothing.
    /// </summary>
    private void OnCheckedChanged()
    {
        CheckedChanged?.Invoke(this, EventArgs.Empty);
    }

    private void LormenexCheckboxCheckedChanged(object sender, CheckedChangedEventArgs e)
    {

    }

}
