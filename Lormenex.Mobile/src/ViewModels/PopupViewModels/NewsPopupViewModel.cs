/*
 * Builds a popup that shows a list of news messages as HTML pages and reports whether the user
 * confirmed or closed it. The news entities arrive in the "NewsData" navigation parameter.
 * LoadDataAsync wraps each message in a font tag sized for the platform and publishes the results
 * as NewsListField. The OK command dismisses with true and the close command dismisses with false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class NewsPopupViewModel : BasePopupViewModel
{
    #region private fields

    /// <summary>
    /// Holds the raw news: an empty list from the constructor until the navigation parameter
    /// replaces it.
    /// </summary>
    private List<NewsEntity> _news;

    #endregion

    #region bindable fileds

    public ObservableCollection<NewsView> NewsListField { get => Get((ObservableCollection<NewsView>?)null); set => Set(value); }

    public bool IsRoll { get => Get(false); set => Set(value); }

    #endregion

    #region commands

    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);

    public ICommand CloseCommand => MakeAsyncCommand(CancelCommandMethod);

    #endregion

    public NewsPopupViewModel()
    {
        _news = new List<NewsEntity>(); 
        NewsListField = new ObservableCollection<NewsView>();
    }

    public override void OnSetNavigationParams()
    {
        _news = GetParameter<List<NewsEntity>>("NewsData");
        base.OnSetNavigationParams();
    }

    protected override async Task LoadDataAsync()
    {
        await base.LoadDataAsync();
        var newsViews = new List<NewsView>();

        // Each message is put inside this template. For a message "Hello" the HTML becomes <font
        // size="4">Hello</font>, or size 5 on iOS.
        var TextHTML = @"<font size=""4"">{text}</font>";

        if (DeviceInfo.Platform == DevicePlatform.iOS)
            TextHTML = @"<font size=""5"">{text}</font>";

        foreach(var news in _news)
        {
            var newsView = new HtmlWebViewSource()
            {
                Html = TextHTML.Replace("{text}", news.Message),
            };
            newsViews.Add(new NewsView()
            {
               NewsHTML = newsView,
            });
        }

        NewsListField = newsViews.ToObservableCollection();
        // IsRoll is true only for two or more items; a single item or none leaves it false.
        IsRoll = NewsListField.Count > 1;
    }

    private Task OkCommandMethod()
    {
        base.OnDismiss(new DialogResult<bool>(true));
        return Task.CompletedTask;
    }

    public override Task CancelCommandMethod()
    {
        base.OnDismiss(new DialogResult<bool>(false));
        return Task.CompletedTask;
    }
}

/// <summary>
/// Wraps one HTML source as a bindable item for the news list.
/// </summary>
public class NewsView : Bindable 
{
    public HtmlWebViewSource NewsHTML { get => Get((HtmlWebViewSource?)null); set => Set(value); }
}
