namespace Lormenex.Mobile.Additional.Effects
{
    /// <summary>
    /// Colour that an image asks its pixels to be tinted with. The value is kept on the image; the
    /// platform does the tinting.
    /// </summary>
    public static class ImageTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(ImageTintColorEffect), null);

        public static Color GetTintColor(BindableObject view) => (Color)view.GetValue(TintColorProperty);
    }
}
