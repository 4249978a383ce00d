using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.Resources.Styles;
using Lormenex.Mobile.Tests.MAUIVM;
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Tests.Views;

/// <summary>
/// The app's views as the phone builds them: XAML against the app's resources, each making its own
/// view model, and pages that load and dispose that model as navigation places and removes them.
/// </summary>
[Collection("Phone")]
public class ViewCreationTests
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);
    private static readonly Type[] AppTypes = typeof(BaseContentPageView).Assembly.GetTypes();
    private readonly Application _app = new() { Resources = new AppResourceDictionary() };

    public static TheoryData<Type> ViewTypes() => new(AppTypes.Where(t =>
        t.Namespace?.StartsWith("Lormenex.Mobile.Views") == true && t.Namespace != typeof(BaseContentPageView).Namespace
        && !t.IsAbstract && !t.IsNested && (typeof(Element).IsAssignableFrom(t) || typeof(DataTemplate).IsAssignableFrom(t))
        && t.GetConstructor(Type.EmptyTypes) != null));

    /// <summary>
    /// Every page, popup, tab, row template and visual component builds. Navigation hands
    /// parameters to "ViewName" + "Model", so a view that has such a view model binds exactly it.
    /// </summary>
    [Theory]
    [MemberData(nameof(ViewTypes))]
    public async Task ViewBuildsWithItsViewModel(Type viewType)
    {
        var view = await MainThread.InvokeOnMainThreadAsync(() =>
        {
            var created = Activator.CreateInstance(viewType);
            return created is DataTemplate template ? template.CreateContent() : created;
        });

        var modelType = AppTypes.FirstOrDefault(t => t.Name == viewType.Name + "Model");
        if (modelType != null)
            Assert.IsType(modelType, ((BindableObject)view).BindingContext);
    }

    [Fact]
    public async Task PageLoadsItsModelWhenPushedAndDisposesItWhenPopped()
    {
        await NavigationTraits.NavigateTo<ContentPage>(null, VMNavigationMode.NavigationRootPage).WaitAsync(Wait);
        await NavigationTraits.NavigateTo<LoadPage>(null, VMNavigationMode.Normal, new() { ["Id"] = 7 }).WaitAsync(Wait);
        var model = (LoadPageModel)_app.MainPage.Navigation.NavigationStack[^1].BindingContext;

        Assert.Equal(7, await model.Received.Task.WaitAsync(Wait));
        await NavigationTraits.NavigateBack(null).WaitAsync(Wait);
        await model.Disposed.Task.WaitAsync(Wait);
    }
}

public class LoadPage : BaseContentPageView
{
    public LoadPage() => BindingContext = new LoadPageModel();
}

public class LoadPageModel : PageViewModel
{
    public TaskCompletionSource<int> Received { get; } = new();
    public TaskCompletionSource Disposed { get; } = new();
    public override void OnSetNavigationParams() => Received.TrySetResult(GetParameter<int>("Id"));
    public override void Dispose() { Disposed.TrySetResult(); base.Dispose(); }
    protected override void StateChanged(StateOfView state) { }
}
