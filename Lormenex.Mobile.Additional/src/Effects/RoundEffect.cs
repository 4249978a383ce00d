namespace Lormenex.Mobile.Additional.Effects
{
    /// <summary>
    /// Corner radius that a view asks to be clipped to. The value is kept on the view; drawing the
    /// rounded corners is the platform's job.
    /// </summary>
    public static class RoundEffect
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(float), typeof(RoundEffect), 0f);

        public static float GetCornerRadius(BindableObject view) => (float)view.GetValue(CornerRadiusProperty);
    }
}
