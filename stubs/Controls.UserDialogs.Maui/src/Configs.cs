// Stand-in for Controls.UserDialogs.Maui's dialog settings: what the caller passes to show a dialog.
namespace Controls.UserDialogs.Maui;

public enum ToastPosition { Top, Bottom }

public enum MaskType { None, Clear, Black, Gradient }

public class ToastConfig
{
    public string Icon { get; set; }
    public string Message { get; set; }
    public TimeSpan Duration { get; set; }
    public ToastPosition Position { get; set; }
}

public class AlertConfig
{
    public string Title { get; set; }
    public string Message { get; set; }
    public string OkText { get; set; }
    public Action Action { get; set; }
    public Color BackgroundColor { get; set; }
    public Color MessageColor { get; set; }
}

public class ConfirmConfig
{
    public string Title { get; set; }
    public string Message { get; set; }
    public string OkText { get; set; }
    public string CancelText { get; set; }
    public Color BackgroundColor { get; set; }
    public Color MessageColor { get; set; }
    public Color TitleColor { get; set; }
    public Color NegativeButtonTextColor { get; set; }
    public Color PositiveButtonTextColor { get; set; }
}
