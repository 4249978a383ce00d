using Lormenex.Mobile.Views.BaseViews;
using Lormenex.Mobile.Views.DataTemplates;

namespace Lormenex.Mobile.Views;

public partial class NotificationsView : BaseContentPageView
{
    private bool _isTrySearch;

    /// <summary>
    /// Swaps the header for the search box and back; the box takes focus when shown.
    /// </summary>
    private void SearchClicked(object sender, EventArgs e)
    {
        _isTrySearch = !_isTrySearch;
        lblHeader.IsVisible = !_isTrySearch;
        txtSearch.IsVisible = _isTrySearch;
        txtSearch.IsEnabled = _isTrySearch;
        if (_isTrySearch)
            txtSearch.Focus();
        else
            txtSearch.Unfocus();
    }

    /// <summary>
    /// Opens the priority and status filters under the page's top-right corner.
    /// </summary>
    private void FilterClicked(object sender, EventArgs e)
    {
        actionsPopup.PlacementTarget = popupOwner;
        actionsPopup.IsOpen = true;
    }

    /// <summary>
    /// Group header: title and count; a tap expands or collapses the group.
    /// </summary>
    private sealed class GroupHeaderTemplateLoader
    {
        internal NotificationsView root;

        internal object LoadDataTemplate()
        {
            var title = new Label { FontAttributes = FontAttributes.Bold, TextColor = Colors.DimGray, VerticalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, "Title");
            var count = new Label { TextColor = Colors.DimGray, HorizontalOptions = LayoutOptions.End, VerticalTextAlignment = TextAlignment.Center };
            count.SetBinding(Label.TextProperty, "ItemsCount");
            var header = new Grid { Padding = new Thickness(5), ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) } };
            header.Add(title);
            header.Add(count, 1);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NotificationGroupHeaderTapCommand", source: root));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            header.GestureRecognizers.Add(tap);
            return header;
        }
    }

    /// <summary>
    /// One notification; its reg number opens the car, its check marks it read.
    /// </summary>
    private sealed class NotificationTemplateLoader
    {
        internal NotificationsView root;

        internal object LoadDataTemplate()
        {
            var item = new NotificationValueObjectDataTemplate();
            item.SetBinding(NotificationValueObjectDataTemplate.RegNumberTapCommandProperty, new Binding("BindingContext.CarTapCommand", source: root));
            item.SetBinding(NotificationValueObjectDataTemplate.SetReadTapCommandProperty, new Binding("BindingContext.NotificationSetAsReadTapCommand", source: root));
            return item;
        }
    }
}
