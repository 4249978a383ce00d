/*
 * Loads the about-page HTML from CommonDataRepository, rewrites parts of it, and exposes it for
 * binding along with the app version. The base class drives loading through LoadDataAsync, which
 * passes LoadAboutApplicationData to DownloadData along with a cancellation token.
 */
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Models;
using Microsoft.Maui.Controls;

namespace Lormenex.Mobile.ViewModels
{
    public class AboutViewModel : BasePageViewModel
    {
        public HtmlWebViewSource AboutApplicationField
        {
            get => Get<HtmlWebViewSource>();
            set => Set(value);
        }

        public string VersionText
        {
            get => Get<string>();
            set => Set(value);
        }

        private CommonDataRepository _commonDataRepository;

        public AboutViewModel() : base()
        {
            // Starts with an empty source, so the bound view has a value before the download
            // finishes.
            AboutApplicationField = new HtmlWebViewSource();
            _commonDataRepository = new CommonDataRepository();
        }

        protected override async Task LoadDataAsync()
        {
            await DownloadData(LoadAboutApplicationData, true, true);
        }

        private async Task LoadAboutApplicationData(CancellationToken token)
        {
            var htmlData = new HtmlWebViewSource();
            var theme = Localization.AppResources.mailTo_about_theme;
            string oldTemplate = @$"href=""mailto:{ConfigurationManager.SupportMailto}""";
            // The support link gains a subject query, so href="mailto:X" becomes
            // href="mailto:X?subject=" followed by the localized theme text.
            string newTemplate = $@"href=""mailto:{ConfigurationManager.SupportMailto}?subject={theme}""";

            string fontOldTemplate = @$"box-sizing: border-box;";
			// Each box-sizing declaration gets an Arial font-family declaration appended on the
			// next line.
			string fontNewTemplate = @$"box-sizing: border-box;
			font-family: Arial;";

			// Заменяем все вхождения подстроки
			try
            {
                var html = await _commonDataRepository.GetAboutApplicationData(token);
                html = html.Replace(oldTemplate, newTemplate);
				html = html.Replace(fontOldTemplate, fontNewTemplate);
				htmlData.Html = html;
            }
            catch (Exception ex)
            {
                // On failure only the message is logged; htmlData is still assigned below without
                // any Html, and VersionText is still set.
                Console.Error.WriteLine(ex.Message);
            }

			AboutApplicationField = htmlData;
            VersionText = $"ver:{ConfigurationManager.CurrentVersion}";
        }

        protected override void StateChanged(Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums.StateOfView state) { }
    }
}
