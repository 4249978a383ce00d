/*
 * Keeps the login screen's server list as radio options and writes every change back to
 * ConfigurationManager. LoadDataAsync builds the options from ConfigurationManager.Servers, marks
 * the entries equal to BaseAddress and sets SelectedItem. The select, add, edit and delete
 * commands change RadioDataField and then call FixServerSettings. That call writes SelectedItem's
 * value to BaseAddress and replaces Servers with the list's values in order. Selection is held
 * twice per entry, in RadioOption.IsSelected and ServerElement.IsSelect, and the code sets both
 * together.
 */
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Models.BindableElements;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Lormenex.Mobile.Views.PopupViews;

namespace Lormenex.Mobile.ViewModels
{
    public class LoginPageSettingsViewModel : BasePageViewModel
    {
        /// <summary>
        /// Stored through the base class Get/Set with a null default. The constructor assigns an
        /// empty collection, so Add and Clear work before any load.
        /// </summary>
        public ObservableCollection<RadioOption<ServerElement>> RadioDataField
        {
            get => Get<ObservableCollection<RadioOption<ServerElement>>>(defaultValue: null);
            set => Set(value);
        }

        /// <summary>
        /// FixServerSettings copies this option's value into BaseAddress. While it is null,
        /// BaseAddress keeps its previous value.
        /// </summary>
        public RadioOption<ServerElement> SelectedItem
        {
            get => Get<RadioOption<ServerElement>>(defaultValue: null);
            set => Set(value);
        }

        public ICommand AddServerButtonCommand => MakeAsyncCommand(AddServerButtonCommandMethod);

        public ICommand EditServerButtonCommand => MakeCommand<RadioOption<ServerElement>>(EditServerButtonCommandMethod<RadioOption<ServerElement>>);

        public ICommand DeleteServerButtonCommand => MakeCommand<RadioOption<ServerElement>>(DeleteServerButtonCommandMethod<RadioOption<ServerElement>>);

        public ICommand SelectedItemCommand => MakeCommand<RadioOption<ServerElement>>(SelectedItemCommandMethod<RadioOption<ServerElement>>);

        public LoginPageSettingsViewModel()
        {
            RadioDataField = [];
        }

        private void AddNewServer(AddEditServerDialogResult newServerData)
        {
            // A server added here is always created editable, while loaded servers keep their
            // stored IsEditable flag.
            ServerElement editableRadioOption = new ServerElement(newServerData.ServerName, newServerData.ServerAddress, true);

            // The option starts unselected, so adding a server never changes the active one. It
            // uses the same group name literal as SetServersList.
            RadioOption<ServerElement> newServerElement = new RadioOption<ServerElement>
                                                              (
                                                                    newServerData.ServerName,
                                                                    groupName: "Серверы",
                                                                    isSelected: false,
                                                                    editableRadioOption.IsEditable,
                                                                    editableRadioOption
                                                               );
            RadioDataField.Add(newServerElement);
        }

        private void RemoveServerElement(RadioOption<ServerElement> element)
        {
            RadioDataField.Remove(element);
        }

        private void EditServerElement(RadioOption<ServerElement> serverElement, AddEditServerDialogResult result)
        {
            // The ServerElement is changed in place. Title is set separately because the option
            // keeps its own display text, which would otherwise still show the old name.
            serverElement.Value.ServerAddress = result.ServerAddress;
            serverElement.Value.ServerName = result.ServerName;
            serverElement.Title = result.ServerName;
        }

        private void SetServersList()
        {
            // The old collection is emptied before the property gets a new instance, so anything
            // still holding the previous instance sees it empty.
            RadioDataField.Clear();
            List<RadioOption<ServerElement>> tempList = new();

            foreach (var item in ConfigurationManager.Servers)
            {
                var newServerElement = new RadioOption<ServerElement>
                                           (
                                                item.ServerName,
                                                groupName: "Серверы",
                                                isSelected: false,
                                                item.IsEditable,
                                                item
                                            );
                tempList.Add(newServerElement);
            }
            RadioDataField = new ObservableCollection<RadioOption<ServerElement>>(tempList);
        }

        private void SetElementCheckedStatus()
        {
            foreach (var item in RadioDataField)
            {
                // Entries whose ServerElement equals BaseAddress get both flags set. Other entries
                // are left untouched, so this method only adds marks and never clears them.
                if (ConfigurationManager.BaseAddress.Equals(item.Value))
                {
                    item.IsSelected = true;
                    item.Value.IsSelect = true;
                    continue;
                }
            }
        }

        private void SetLastElementChecked()
        {
            // After a delete the last remaining entry becomes the active server. LastOrDefault
            // returns null when the list is empty, which leaves no entry selected.
            var lastElement = RadioDataField.LastOrDefault();
            if (lastElement != null)
            {
                lastElement.Value.IsSelect = true;
                lastElement.IsSelected = true;
            }
            // Assigned even when null, so an emptied list also clears SelectedItem.
            SelectedItem = lastElement;
        }

        private void FixServerSettings()
        {
            // With no selection, BaseAddress stays as it was, but Servers is still overwritten
            // below.
            if (SelectedItem != null)
                ConfigurationManager.BaseAddress = SelectedItem.Value;
            ConfigurationManager.Servers = RadioDataField.Select(x => x.Value).ToList();
        }

        protected override Task LoadDataAsync()
        {
            base.LoadDataAsync();

            SetServersList();
            SetElementCheckedStatus();
            // Picks the first marked entry. It is null when BaseAddress matched no stored server.
            SelectedItem = RadioDataField.FirstOrDefault(x => x.IsSelected);

            return Task.CompletedTask;
        }

        #region Commands methods

        private void SelectedItemCommandMethod<T>(RadioOption<ServerElement> option)
        {
            // Example: with entries A, B and C where B is marked, choosing C clears the flags on A
            // and B and sets them on C. FixServerSettings reads SelectedItem rather than option,
            // so the address written depends on SelectedItem already holding C when this runs.
            foreach (var item in RadioDataField)
            {
                if (option.Value.Equals(item.Value))
                {
                    item.Value.IsSelect = true;
                    item.IsSelected = true;
                    continue;
                }

                item.Value.IsSelect = false;
                item.IsSelected = false;
            }
            FixServerSettings();
            // Re-applies marks from the BaseAddress just written.
            SetElementCheckedStatus();
        }

        private async Task AddServerButtonCommandMethod()
        {
            #region Check for maximum servers

            // FixServerSettings keeps Servers equal to the list after each change, so the stored
            // count matches the visible one. With MaxServersCount 5 and five stored servers, the
            // alert shows and no popup opens.
            if (ConfigurationManager.Servers.Count >= ConfigurationManager.MaxServersCount)
            {
                await DialogTraits.ShowAllert(this, new()
                {
                    Title = "Ошибка",
                    Message = $"Количество записей не может быть более {ConfigurationManager.MaxServersCount}",
                    Cancel = "Ок"
                });
                return;
            }
            #endregion

            try
            {
                var result = await DialogTraits.OpenPopup<AddEditServerPopupView, DialogResult<AddEditServerDialogResult>>(this);

                // A result with IsValid false leaves the list and the configuration unchanged.
                if (result.IsValid)
                {
                    AddNewServer(result.Value);
                    FixServerSettings();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the popup or from adding the server is shown as an alert
                // carrying its message.
                await DialogTraits.ShowAllert(this, new()
                {
                    Cancel = "Ok",
                    Title = "Error",
                    Message = ex.Message
                });
            }
        }

        private async void EditServerButtonCommandMethod<T>(RadioOption<ServerElement> option)
        {
            try
            {
                var result = await DialogTraits.OpenPopup<AddEditServerPopupView, DialogResult<AddEditServerDialogResult>>(this, new()
                {
                    { "ServerName", option.Value.ServerName },
                    { "ServerAddress", option.Value.ServerAddress.Replace("https://", "") }
                });

                if (result.IsValid)
                {
                    bool urlCreationResult;

                    if (urlCreationResult = Uri.TryCreate(result.Value.ServerAddress, UriKind.Absolute, out var uriResult))
                        urlCreationResult =
                            uriResult.Scheme == Uri.UriSchemeHttp ||
                            uriResult.Scheme == Uri.UriSchemeHttps;

                    if (urlCreationResult)
                    {
                        EditServerElement(option, result.Value);
                        FixServerSettings();
                    }
                    else
                        await DialogTraits.ShowAllert(this, new()
                        {
                            Title = "Ошибка",
                            Message = "Адрес сервера не валиден",
                            Cancel = "Ок"
                        });
                }
            }
            catch (Exception)
            {
            }
        }

        private async void DeleteServerButtonCommandMethod<T>(RadioOption<ServerElement> option)
        {
            var result = await DialogTraits.ShowQuestion(this, new()
            {
                Title = "Удаление",
                Question = "Удалить запись?",
                Positive = "Да",
                Negative = "Нет",
            });

            // The deletion proceeds only when the dialog returned a valid result and the positive
            // answer was chosen.
            if (result.IsValid && result.Value)
            {
                RemoveServerElement(option);
                // Only removing the selected entry leaves nothing marked, and then the last entry
                // becomes active. Removing an unselected entry keeps the current selection.
                if (!RadioDataField.Any(x => x.IsSelected))
                    SetLastElementChecked();
                SetElementCheckedStatus();
                // Runs after the selection is settled, so BaseAddress reflects it. An emptied list
                // leaves SelectedItem null, which keeps BaseAddress and stores an empty Servers
                // list.
                FixServerSettings();
            }
        }

        #endregion

        /// <summary>
        /// View state changes need no handling here, so the override is empty.
        /// </summary>
        protected override void StateChanged(Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums.StateOfView state)
        {

        }
    }
}
