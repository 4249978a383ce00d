using System;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Diagnostics.CodeAnalysis;

namespace Lormenex.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : BaseContentPageView
    {
        /// <summary>
        /// Tracks only which eye icon is shown; the actual masking comes from the Entry's
        /// IsPassword binding to HidePasswordField, so this flag and the view model can drift apart
        /// if either changes alone.
        /// </summary>
        private bool _eye = false; // true, если текст пароля уже показывается

        #region Конструктор и методы

        /// <summary>
        /// Конструктор.
        /// </summary>
        public LoginView()
        {
            InitializeComponent();
        }

/// <summary>
        /// Метод - обработчик нажатия на кнопку с глазом.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void show_pass_eye_Click(object sender, EventArgs e)
        {
            // The button also fires HidePasswordCommand; this handler only swaps the icon, so both
            // must stay wired.
            if (!_eye) // если пароль не показывается
            {
                this.show_pass_eye.Source = ImageConstants.PASSWORD_SHOW_EYE; // сменим изображение на кнопке
                _eye = true;
            }
            else // если пароль уже показывается
            {
                this.show_pass_eye.Source = ImageConstants.PASSWORD_HIDE_EYE; // сменим изображение на кнопке
                _eye = false;
            }
        }

        #endregion
    }
}
