/*
 * Renders one notification item inside a Grid and forwards its taps to two bindable commands. The
 * constructor records the sizes and opacities set in XAML, so that OnBindingContextChanged can
 * collapse optional sections to zero and later put them back. Each tap handler reads the current
 * binding context and hands the item to its command through RaiseCommand.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Models.ViewObjects;
using System.Windows.Input;

namespace Lormenex.Mobile.Views.DataTemplates;
public partial class NotificationValueObjectDataTemplate : Grid
{
    /// <summary>
    /// Bindable so the hosting page can supply the command. Its default is null, and then a tap on
    /// the registration number does nothing.
    /// </summary>
    public static readonly BindableProperty RegNumberTapCommandProperty = 
        BindableProperty.Create(nameof(RegNumberTapCommand), typeof(ICommand), typeof(NotificationValueObjectDataTemplate));

    public ICommand RegNumberTapCommand
    {
        get => (ICommand)GetValue(RegNumberTapCommandProperty);
        set => SetValue(RegNumberTapCommandProperty, value);
    }

    public static readonly BindableProperty SetReadTapCommandProperty =
        BindableProperty.Create(nameof(SetReadTapCommand), typeof(ICommand), typeof(NotificationValueObjectDataTemplate));

    public ICommand SetReadTapCommand
    {
        get => (ICommand)GetValue(SetReadTapCommandProperty);
        set => SetValue(SetReadTapCommandProperty, value);
    }

    /// <summary>
    /// These hold the layout values defined in XAML. They are the only way to restore a section
    /// after a previous item collapsed it to zero.
    /// </summary>
    private readonly GridLength regNumberRowHeight;
    private readonly double regNumberBoxOpacity;
    private readonly GridLength commentRowHeight;
    private readonly double commentBoxOpacity;
    private readonly double clickableBorderOpacity;
    private readonly GridLength checkBoxColumnWidth;

    public NotificationValueObjectDataTemplate()
	{
        // This must run before the fields are captured, because the named elements only exist
        // after it.
        InitializeComponent();
        regNumberRowHeight = regNumberRow.Height;
        regNumberBoxOpacity = regNumberBox.Opacity;
        commentRowHeight = commentRow.Height;
        commentBoxOpacity = commentBox.Opacity;
        clickableBorderOpacity = clickableBorder.Opacity;
        checkBoxColumnWidth = checkBoxColumn.Width;
    }

    /// <summary>
    /// Fills the item once per binding context change; a null or non-NotificationDataViewObject
    /// context leaves it untouched. Hidden rows, boxes and the check column are restored when
    /// a later item has them, so a recycled template shows them again.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        var item = BindingContext as NotificationDataViewObject;
        if (item == null)
            return;

        gridTemplate.BackgroundColor = item.Color;

        if (item.IsRegNumber)
        {
            // The label text is only written here. For an item without a number, the old text
            // stays but its row is zero high and its box is transparent.
            lblRegNumber.Text = item.RegNumber;
            regNumberRow.Height = regNumberRowHeight;
            regNumberBox.Opacity = regNumberBoxOpacity;
        }
        else
        {
            // Height 0 removes the row's space, and opacity 0 hides the box drawn over it.
            regNumberRow.Height = 0;
            regNumberBox.Opacity = 0;
        }

        lblTitle.Text = item.Title;
        lblText.Text = item.Text;

        if (item.IsComment)
        {
            lblComment.Text = item.Comment;
            commentRow.Height = commentRowHeight;
            commentBox.Opacity = commentBoxOpacity;
        }
        else
        {
            commentRow.Height = 0;
            commentBox.Opacity = 0;
        }

        if (item.IsUsable)
        {
            clickableBorder.BackgroundColor = item.ButtonColor;
            clickableBorder.Opacity = clickableBorderOpacity;
            checkBoxColumn.Width = checkBoxColumnWidth;
        }
        else
        {
            // The background colour is left as it was; only the opacity hides the border.
            clickableBorder.Opacity = 0;
            checkBoxColumn.Width = 0;
        }
    }

    private void IsReadTapped(object sender, TappedEventArgs e)
    {
        var item = BindingContext as NotificationDataViewObject;
        if (item == null)
            return;
        // The whole item, not just an id, is passed as the command parameter.
        RaiseCommand(SetReadTapCommand, item);
    }

    private void RegNumberTapped(object sender, TappedEventArgs e)
    {
        var item = BindingContext as NotificationDataViewObject;
        if (item == null)
            return;
        RaiseCommand(RegNumberTapCommand, item);
    }

    void RaiseCommand(ICommand command, object parameter)
    {
        // CanExecute is asked with the same parameter that Execute receives. If it returns false,
        // the tap is ignored silently.
        if (command != null && command.CanExecute(parameter))
        {
            command.Execute(parameter);
        }
    }
}
