/*
 * Popup view whose constructor only builds the controls declared in its XAML.
 */
namespace Lormenex.Mobile.Views.PopupViews;

using Lormenex.Mobile.ViewModels.PopupViewModels;
using Views.BaseViews;

public partial class QuestionPopupView : BasePopupView
{
    public QuestionPopupView()
    {
        InitializeComponent();
    }
}
