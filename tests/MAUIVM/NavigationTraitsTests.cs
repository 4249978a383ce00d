/*
 * Navigates real pages through NavigationTraits with no source view model, then inspects the
 * application's MainPage and its navigation stacks. Go wraps NavigateTo in a five-second limit, so
 * a navigation that never completes fails the test instead of hanging it. Each test starts by
 * setting a root, so its pushes land on a known stack whatever earlier tests left behind.
 */
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Navigation;

namespace Lormenex.Mobile.Tests.MAUIVM;

[Collection("Phone")]
public class NavigationTraitsTests
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);
    private readonly Application _app = new();

    private static Task<NavigationResult> Go<T>(VMNavigationMode mode, Dictionary<string, object> parameters = null) where T : Page
        => NavigationTraits.NavigateTo<T>(null, mode, parameters).WaitAsync(Wait);

    [Fact]
    public async Task ParametersReachTheViewModelOfThePageNavigatedTo()
    {
        // NavigationRootPage sets OtherPage as the root first, so ParamPage ends up last on the
        // stack.
        await Go<OtherPage>(VMNavigationMode.NavigationRootPage);
        await Go<ParamPage>(VMNavigationMode.Normal, new() { ["Id"] = 42 });

        var model = (ParamPageModel)_app.MainPage.Navigation.NavigationStack[^1].BindingContext;
        // After OnPageLoading, Received holds the Id value that was passed in, 42.
        await model.OnPageLoading();

        Assert.Equal(42, await model.Received.Task.WaitAsync(Wait));
    }

    [Fact]
    public async Task NormalAndModalPushesGoOnTheirOwnStacksAndBackPopsThem()
    {
        await Go<OtherPage>(VMNavigationMode.SetAsRoot);
        await Go<ParamPage>(VMNavigationMode.Navigate);
        await Go<OtherPage>(VMNavigationMode.NavigateModal);
        var navigation = _app.MainPage.Navigation;
        // Navigate pushed ParamPage onto the normal stack above the root. NavigateModal put
        // OtherPage on the modal stack.
        Assert.Equal((2, 1), (navigation.NavigationStack.Count, navigation.ModalStack.Count));

        // Going back in Modal mode pops the modal page. The plain back that follows pops
        // ParamPage, leaving only the root.
        Assert.True((await NavigationTraits.NavigateBack(null, VMNavigationMode.Modal).WaitAsync(Wait)).IsValid);
        Assert.True((await NavigationTraits.NavigateBack(null).WaitAsync(Wait)).IsValid);
        Assert.Equal((1, 0), (navigation.NavigationStack.Count, navigation.ModalStack.Count));
    }

    [Fact]
    public async Task RootPageReplacesTheMainPageWithoutANavigationStack()
    {
        // DropAll wraps the page in a NavigationPage, whereas Main makes the page itself the
        // MainPage.
        await Go<OtherPage>(VMNavigationMode.DropAll);
        Assert.IsType<NavigationPage>(_app.MainPage);

        await Go<ParamPage>(VMNavigationMode.Main);

        Assert.IsType<ParamPage>(_app.MainPage);
    }

    [Fact]
    public void AModeWithoutAPushThrowsToTheCaller() =>
        Assert.IsType<NotImplementedException>(Record.Exception(() => { NavigationTraits.NavigateTo<OtherPage>(null, VMNavigationMode.Master); }));
}
