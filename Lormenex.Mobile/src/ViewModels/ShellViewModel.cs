/*
 * Drives the app shell: it polls car state and unread notification counts in the background, shows
 * a count and a badge per severity, and handles logout. LoadDataAsync registers two background
 * jobs and keeps their ids so Dispose can unregister them. Dispose also detaches from
 * AccountManager and logs out. A completed logout reported by AccountManager sends the user to
 * LogoutView, while the logout command asks first and then opens LoginView, both in DropAll mode.
 */
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
namespace Lormenex.Mobile.ViewModels
{
    public class ShellViewModel : BasePageViewModel
    {
        CarCurrentStateRepository _carCurrentStateRepository;
        /// <summary>
        /// Ids returned by RegisterBackgroundTask; the list is created in LoadDataAsync and walked
        /// in Dispose.
        /// </summary>
        List<Guid> _bgTasks;
        NotificationManager _notificationManager;
        public int LowStatusNotificationCount
        {
            get => Get<int>();
            set => Set(value);
        }

        public int MediumStatusNotificationCount
        {
            get => Get<int>();
            set => Set(value);
        }

        public int HightStatusNotificationCount
        {
            get => Get<int>();
            set => Set(value);
        }

        public bool LowStatusNotificationVisible
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool MediumStatusNotificationVisible
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool HightStatusNotificationVisible
        {
            get => Get<bool>();
            set => Set(value);
        }
        public ShellViewModel() : base()
        {
            _notificationManager = new NotificationManager();
            // Subscribes to the AccountManager singleton; Dispose removes this handler again.
            AccountManager.GetInstance().LogoutCompleted += ShellViewModelLogoutCompleted;
            _carCurrentStateRepository = new CarCurrentStateRepository(false);
        }
        
        /// <summary>
        /// Runs whenever AccountManager reports a finished logout, whoever started it, and moves to
        /// LogoutView in DropAll mode.
        /// </summary>
        private async void ShellViewModelLogoutCompleted(string obj)
        {
            await NavigateTo<LogoutView>(mode: VMNavigationMode.DropAll);
        }
        public ICommand GoToLogoutCommand => MakeAsyncCommand(LogoutCommand);
        protected async override Task LoadDataAsync()
        {
            _bgTasks = new List<Guid>();
            // Car state refreshes with interval 60 and notification counts with interval 30, in
            // whatever unit RegisterBackgroundTask uses; both jobs pass this view model's
            // CancellationToken to their downloads.
            _bgTasks.Add(RegisterBackgroundTask(60, UpdateCurrentState));
            _bgTasks.Add(RegisterBackgroundTask(30, UpdateNotificationStatus));
            await base.LoadDataAsync();
        }
        private async System.Threading.Tasks.Task UpdateCurrentState()
        {
            await _carCurrentStateRepository.Download(CancellationToken);
        }
        private async System.Threading.Tasks.Task UpdateNotificationStatus()
        {
            var status = await _notificationManager.GetUnreadNotificationStatistics(CancellationToken);
            // Maps the statistics to severities: Info to low, Warning to medium and Emergency to
            // high.
            SetNotificationStatus(status.Info, status.Warning, status.Emergency);
        }
        async Task LogoutCommand()
        {
            // The dialog texts are literal Russian strings, not resource lookups.
            var result = await ShowQuestion(new DialogQuestionParams()
            {
                Title = "Выход",
                Question = "Выйти из учетной записи?",
                Positive = "Да",
                Negative = "Нет",
            });
            // Navigates only when the dialog returned a valid true answer; a negative or invalid
            // result does nothing.
            if(result is {IsValid:true, Value: true })
                await NavigateTo<LoginView>(mode: VMNavigationMode.DropAll, parameters: new Dictionary<string, object>()
                    {
                        {"DropAll", "True" },
                    });
        }
        /// <summary>
        /// Each badge is visible only when its count is above zero, so 0 or a negative value hides
        /// it; for example, counts 3, 0 and 1 show the low and high badges and hide the medium one.
        /// </summary>
        void SetNotificationStatus(int lowCount, int mediumCount, int hightCount)
        {
            LowStatusNotificationCount = lowCount;
            MediumStatusNotificationCount = mediumCount;
            HightStatusNotificationCount = hightCount;
            if(lowCount > 0)
            {
                LowStatusNotificationVisible = true;
            }
            else
            {
                LowStatusNotificationVisible = false;
            }
            if (mediumCount > 0)
            {
                MediumStatusNotificationVisible = true;
            }
            else
            {
                MediumStatusNotificationVisible = false;
            }

            if (hightCount > 0)
            {
                HightStatusNotificationVisible = true;
            }
            else
            {
                HightStatusNotificationVisible = false;
            }
        }

        public override void Dispose()
        {
            // Unregisters every job id collected in LoadDataAsync.
            _bgTasks.ForEach((val) => UnregistredBackgroundTask(val));
            // The handler is detached before Logout is called, so a LogoutCompleted raised during
            // this call does not trigger navigation from a view model that is being disposed.
            AccountManager.GetInstance().LogoutCompleted -= ShellViewModelLogoutCompleted;
            AccountManager.GetInstance().Logout();
            base.Dispose();
        }

        /// <summary>
        /// The shell does nothing when the view state changes.
        /// </summary>
        protected override void StateChanged(StateOfView state)
        {
        }
    }

}
