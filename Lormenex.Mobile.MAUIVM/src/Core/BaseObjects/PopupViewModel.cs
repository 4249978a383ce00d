/*
 * Gives popups appearing, disappearing and back-button hooks that do nothing by default. It also
 * provides a Dismissed event, raised through OnDismiss, that carries an optional result.
 */
using Lormenex.Mobile.MAUIVM.Core.EventsArgs;
using System.Threading.Tasks;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;
using Lormenex.Mobile.MAUIVM.Dialogs;

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects
{
    public class PopupViewModel : BaseViewModel, ITrait<DialogTrait>
    {
        public virtual Task OnAppearing() => Task.CompletedTask;
        public virtual Task OnDisappearing() => Task.CompletedTask;
        public virtual bool OnBackButtonPressed() => false;

        public event EventHandler<PopupDismissedEventArgs>? Dismissed;

        protected void OnDismiss()
        {
            // The parameterless form reports a null result.
            Dismissed?.Invoke(this, new PopupDismissedEventArgs(null));
        }
        protected void OnDismiss(object result)
        {
            Dismissed?.Invoke(this, new PopupDismissedEventArgs(result));
        }

        /// <summary>
        /// State changes are ignored for popups.
        /// </summary>
        protected override void StateChanged(Enums.StateOfView state)
        {
            
        }
    }
}
