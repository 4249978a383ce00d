/*
 * Carries a popup's result on dismissal; the non-generic form fixes the result type to object.
 */
namespace Lormenex.Mobile.MAUIVM.Core.EventsArgs;

public class PopupDismissedEventArgs<T> : EventArgs
{
    public T Result { get; }
    public PopupDismissedEventArgs(T result) => Result = result;
}

public class PopupDismissedEventArgs : PopupDismissedEventArgs<object>
{
    public PopupDismissedEventArgs(object result) : base(result) { }
}
