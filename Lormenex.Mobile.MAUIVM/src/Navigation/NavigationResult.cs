/*
 * Reports a navigation outcome; IsValid is true exactly when no exception was given to the
 * constructor, whose argument defaults to null.
 */
namespace Lormenex.Mobile.MAUIVM.Navigation
{
    public class NavigationResult
    {
        public bool IsValid => Exception == null;
        public Exception Exception { get; private set; }

        public NavigationResult(Exception exception = null)
        {
            Exception = exception;
        }
    }
}
