/*
 * Wraps a dialog outcome together with any caught exception. IsValid needs a non-null Value and no
 * Exception, so for a value type such as bool it depends on Exception alone.
 */
namespace Lormenex.Mobile.MAUIVM.Dialogs
{
    public class DialogResult<T>
    {
        public T Value { get; private set; }
        public Exception Exception { get; private set; }
        public bool IsValid => Value is not null && Exception is null;

        public DialogResult(T value = default, Exception ex = null)
        {
            Value = value;
            Exception = ex;
        }
    }
}
