namespace Lormenex.Mobile.Additional.Effects
{
    /// <summary>
    /// Border that a view asks to be framed with: corner radius, thickness and colour. The values
    /// are kept on the view; the platform draws the frame.
    /// </summary>
    public static class BorderEffect
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(float), typeof(BorderEffect), 0f);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.CreateAttached("BorderThickness", typeof(float), typeof(BorderEffect), 0f);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.CreateAttached("BorderColor", typeof(Color), typeof(BorderEffect), null);
    }
}
