/*
 * Code-behind for a page whose list acts as a single-choice radio group of server options: tapping
 * one clears every option's selection, then marks only the tapped one.
 */
using System.Collections.ObjectModel;
using Lormenex.Mobile.Models.BindableElements;

namespace Lormenex.Mobile.Views;

public partial class LoginPageSettingsView : BaseViews.BaseContentPageView
{
  public LoginPageSettingsView()
  {
    InitializeComponent();
  }
  private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
  {
      if (e.Item is RadioOption<ServerElement> tappedItem)
      {
          foreach (RadioOption<ServerElement> radio in ListView_Radio.ItemsSource as ObservableCollection<RadioOption<ServerElement>>)
          {
              radio.IsSelected = false;
          }

          // Set after the loop, because the loop also cleared the tapped item.
          tappedItem.IsSelected = true;
      }
  }
}
