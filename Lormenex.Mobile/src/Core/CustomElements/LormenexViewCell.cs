namespace Lormenex.Mobile.Core.CustomElements
{
    /// <summary>
    /// List cell with the background colour a selected row takes; the colour is only kept, as
    /// selection is drawn by the platform.
    /// </summary>
    public class LormenexViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(LormenexViewCell), Colors.Transparent);

        public Color SelectedBackgroundColor
        {
            get => (Color)GetValue(SelectedBackgroundColorProperty);
            set => SetValue(SelectedBackgroundColorProperty, value);
        }
    }
}
