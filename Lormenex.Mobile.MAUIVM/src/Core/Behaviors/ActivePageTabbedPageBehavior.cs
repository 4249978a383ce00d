using Lormenex.Mobile.MAUIVM.Core.Interfaces;

namespace Lormenex.Mobile.MAUIVM.Core.Behaviors;

/// <summary>
/// Comporta sulla base delle valutazioni fatte sulla <see cref="TabbedPage"/> gestisce la selezione della pagina a compendio del menu e imposta proprietà sulle singole pagine figlie
/// </summary>
public class ActivePageTabbedPageBehavior : Behavior<TabbedPage>
{
    protected override void OnAttachedTo(TabbedPage tabbedPage)
    {
        base.OnAttachedTo(tabbedPage);
        tabbedPage.CurrentPageChanged += OnTabbedPageCurrentPageChanged;
    }

    protected override void OnDetachingFrom(TabbedPage tabbedPage)
    {
        base.OnDetachingFrom(tabbedPage);
        tabbedPage.CurrentPageChanged -= OnTabbedPageCurrentPageChanged;
    }

    /// <summary>
    /// The cast holds because the handler is only attached to TabbedPage instances.
    /// </summary>
    private void OnTabbedPageCurrentPageChanged(object sender, EventArgs e)
    {
        var tabbedPage = (TabbedPage)sender;
        // Only the first stale active child is switched off. Children not implementing
        // ILazzyContentPageView are ignored.
        var oldActivePage = tabbedPage.Children.OfType<ILazzyContentPageView>().FirstOrDefault(c => c.IsActive && tabbedPage.CurrentPage != c);
        if (oldActivePage != null)
        {
            oldActivePage.IsActive = false;
        }

        var newActivePage = tabbedPage.CurrentPage as ILazzyContentPageView;
        if (newActivePage != null)
        {
            newActivePage.IsActive = true;
            // Called on every selection of the tab, including a return to a tab that already
            // loaded.
            newActivePage.StartLoadData();
        }
    }
}
