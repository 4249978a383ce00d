// Stand-in for DevExpress.Maui.Editors' TextEdit: an entry with a label, a prefix, a length limit and an error state.
using System.Windows.Input;

namespace DevExpress.Maui.Editors;

public class TextEdit : Entry
{
    /// <summary>
    /// The label is shown as the entry's placeholder.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create(nameof(LabelText), typeof(string), typeof(TextEdit),
            propertyChanged: (bindable, oldValue, newValue) => ((TextEdit)bindable).Placeholder = (string)newValue);

    public static readonly BindableProperty MaxCharacterCountProperty =
        BindableProperty.Create(nameof(MaxCharacterCount), typeof(int), typeof(TextEdit), int.MaxValue,
            propertyChanged: (bindable, oldValue, newValue) => ((TextEdit)bindable).MaxLength = (int)newValue);

    /// <summary>
    /// Prefix, the error state, ClearIconCommand and the border colours are only stored in this
    /// stub; DevExpress's TextEdit shows the prefix, the error text and a clear icon, and paints
    /// with these colours.
    /// </summary>
    public static readonly BindableProperty PrefixProperty =
        BindableProperty.Create(nameof(Prefix), typeof(string), typeof(TextEdit));

    public static readonly BindableProperty HasErrorProperty =
        BindableProperty.Create(nameof(HasError), typeof(bool), typeof(TextEdit));

    public static readonly BindableProperty ErrorTextProperty =
        BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(TextEdit));

    public static readonly BindableProperty ClearIconCommandProperty =
        BindableProperty.Create(nameof(ClearIconCommand), typeof(ICommand), typeof(TextEdit));

    public static readonly BindableProperty FocusedLabelColorProperty = EditorColors.Create<TextEdit>(nameof(FocusedLabelColor));
    public static readonly BindableProperty FocusedBorderColorProperty = EditorColors.Create<TextEdit>(nameof(FocusedBorderColor));
    public static readonly BindableProperty BorderColorProperty = EditorColors.Create<TextEdit>(nameof(BorderColor));

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public int MaxCharacterCount
    {
        get => (int)GetValue(MaxCharacterCountProperty);
        set => SetValue(MaxCharacterCountProperty, value);
    }

    /// <summary>
    /// Text shown before the entered text and not part of it.
    /// </summary>
    public string Prefix
    {
        get => (string)GetValue(PrefixProperty);
        set => SetValue(PrefixProperty, value);
    }

    public bool HasError
    {
        get => (bool)GetValue(HasErrorProperty);
        set => SetValue(HasErrorProperty, value);
    }

    public string ErrorText
    {
        get => (string)GetValue(ErrorTextProperty);
        set => SetValue(ErrorTextProperty, value);
    }

    public ICommand ClearIconCommand
    {
        get => (ICommand)GetValue(ClearIconCommandProperty);
        set => SetValue(ClearIconCommandProperty, value);
    }

    public Color FocusedLabelColor
    {
        get => (Color)GetValue(FocusedLabelColorProperty);
        set => SetValue(FocusedLabelColorProperty, value);
    }

    public Color FocusedBorderColor
    {
        get => (Color)GetValue(FocusedBorderColorProperty);
        set => SetValue(FocusedBorderColorProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }
}
