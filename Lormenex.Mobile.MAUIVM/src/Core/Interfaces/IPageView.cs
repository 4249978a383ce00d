/*
 * A disposable view contract that exposes its BaseViewModel.
 */
namespace Lormenex.Mobile.MAUIVM.Core.Interfaces
{
    public interface IPageView : IDisposable
    {
        Core.BaseObjects.BaseViewModel ViewModel { get; }
    }
}
