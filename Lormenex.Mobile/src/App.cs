using Lormenex.Mobile.Core.Services;
using Lormenex.Mobile.MAUIVM;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.Resources.Styles;
using Lormenex.Mobile.Views;
using SyroNex.TabView;

namespace Lormenex.Mobile;

/// <summary>
/// The application: its resources and data services, then the sign-in page as the first page.
/// </summary>
public class App : Application
{
    public App()
    {
        Resources = new AppResourceDictionary();
        Resources.MergedDictionaries.Add(new TabViewStyle());
        DataService.Init();
        RuntimeParametersManager.Init();
        MAUIVM.MAUIVM.Initialize<LoginView>(VMNavigationMode.NavigationRootPage);
    }

    protected override void OnResume() => CoreEventManager.OnResume(this, EventArgs.Empty);
}
