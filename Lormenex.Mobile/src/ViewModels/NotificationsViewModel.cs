/*
 * Shows a paged list of notification groups for a date period, with filters by type, status and
 * search text and a read-progress indicator. A load fetches groups and notifications for the
 * period through NotificationManager and stores the notifications per group key in a raw map.
 * ViewNotificationData then rebuilds a filtered map from the raw map and the shared
 * NotificationFilterManager, and replaces the group list with one view model per non-empty group.
 * Only one group is expanded at a time, and it holds just the current page of up to five view
 * objects. A reload from the filter event, a search or a range change drops the expanded group,
 * because the rebuilt list no longer contains it.
 */
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.Controls;
using SyroNex.VirtualizeListView;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.ViewObjects;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views;
using Lormenex.Mobile.Views.PopupViews;

namespace Lormenex.Mobile.ViewModels
{
    public class NotificationsViewModel : BasePageViewModel
    {
        /// <summary>
        /// The placeholder is replaced by the rounded percentage in UpdateCompletePercent, so 0.25
        /// becomes "25%".
        /// </summary>
        private const string PERCENT_TEMPLATE = "{percent}%";
        /// <summary>
        /// Search text passed to the filter's search predicate on every rebuild; it is set only by
        /// SearchCommandMethod.
        /// </summary>
        private string _filterString;
        private NotificationFilterManager _filter;
        private NotificationManager _notificationManager;
        /// <summary>
        /// Widest period the filter screen may choose, set once in the constructor: from midnight
        /// one year ago to 23:59:59 today.
        /// </summary>
        private DateTimeRange _calculationBorder;
        private NotificationTypesRepository _notificationTypesRepository;
        private CarRepository _carRepository;

        // Количество аномалий на одной странице
        private const int NOTIFICATION_BY_PAGE = 5;

        // Набор всех аномалий
        private Dictionary<string, List<Notification>> _notificationMap;
        // Набор отфильтрованных аномалий
        private Dictionary<string, List<Notification>> _notificationFiltredMap;

        private List<NotificationGroup> _notificationGroups;

        private NotificationGroupViewModel _previewGroupValue;
        private NotificationGroupViewModel? _currentGroupValue;
        /// <summary>
        /// The one group whose items are loaded; null when all groups are collapsed. Pagination
        /// visibility and page count are derived from it.
        /// </summary>
        private NotificationGroupViewModel? _currentExpandedGroup;

        public bool PaginationVisibleField => CurrentExpandedGroup != null;

        public NotificationGroupViewModel CurrentExpandedGroup => _currentExpandedGroup;

        /// <summary>
        /// Rounds up so a partial last page counts, e.g. 12 items give 12 / 5 = 2.4 and thus 3
        /// pages; with no expanded group the result is 0.
        /// </summary>
        public int PaginationPageCountField
        {
            get
            {
                var count = CurrentExpandedGroup?.ItemsCount ?? 0;
                var pageCount = count / (double)NOTIFICATION_BY_PAGE;

                return (int)Math.Ceiling(pageCount);
            }
        }

        public int PaginationCurrentPageField
        {
            get => Get<int>();
            set => Set(value);
        }

        public string StatusTextField
        {
            get => Get<string>();
            set => Set(value);
        }

        public string PriorityTextField
        {
            get => Get<string>();
            set => Set(value);
        }

        public double ProgressField
        {
            get => Get<double>();
            set => Set(value);
        }

        public string PercentField
        {
            get => Get<String>();
            set => Set(value);
        }

        public Item PriorityField
        {
            get => Get<Item>();
            set => Set(value);
        }

        public Item StatusField
        {
            get => Get<Item>();
            set => Set(value);
        }

        public DateTimeRange CurrentRange
        {
            get => Get<DateTimeRange>();
            set => Set(value);
        }

        public DateTimeRange RangeOfCalculate
        {
            get => Get<DateTimeRange>();
            set => Set(value);
        }

        public ObservableCollection<Item> PriorityItemsField
        {
            get => Get<ObservableCollection<Item>>();
            set => Set(value);
        }

        public ObservableCollection<Item> StatusItemsField
        {
            get => Get<ObservableCollection<Item>>();
            set => Set(value);
        }

        public ICommand SetFilterCommand => MakeAsyncCommand(SetFilterCommandMethod);

        public ICommand NotificationGroupHeaderTapCommand => MakeCommand<NotificationGroupViewModel>(GroupTappedCommandMethod);

        public ICommand NotificationSetAsReadTapCommand => MakeAsyncCommand<NotificationDataViewObject>(NotificationSetAsReadTapCommandMethod);

        public ICommand CarTapCommand => MakeAsyncCommand<NotificationDataViewObject>(CarTapCommandMethod);

        public ICommand CurrentRangeChangeCommand => MakeAsyncCommand<DateTimeRange>(CurrentRangeChangedCommandMethod<DateTimeRange>);

        public ICommand SelectedRangeChangeCommand => MakeAsyncCommand<DateTimeRange>(SelectedRangeChangedCommandMethod<DateTimeRange>);

        public ICommand SearchCommand => MakeAsyncCommand<string>(SearchCommandMethod<string>);

        public ICommand SetPriorityFilterCommand => MakeAsyncCommand(SetPriorityFilterCommandMethod);

        public ICommand SetStatusFilterCommand => MakeAsyncCommand(SetStatusFilterCommandMethod);

        public ICommand CurrentPageChangedCommand => MakeCommand<int>(CurrentPageChangedCommandMethod);

        public ObservableRangeCollection<NotificationGroupViewModel> NotificationGroupsField
        {
            get => Get<ObservableRangeCollection<NotificationGroupViewModel>>();
            set => Set(value);
        }

        public NotificationsViewModel() : base()
        {
            _notificationManager = new NotificationManager();
            NotificationGroupsField = new ObservableRangeCollection<NotificationGroupViewModel>();

            // Both ends are built from today's local date, so the border covers whole days: the
            // start at 00:00:00 one year back and the end at 23:59:59 today.
            _calculationBorder = new DateTimeRange(DateTime.Now.Date.AddYears(-1), DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59));
            // The first load shows only today, from midnight up to the same end of day as the
            // border.
            CurrentRange = new DateTimeRange(DateTime.Now.Date, _calculationBorder.DateTo);
            RangeOfCalculate = _calculationBorder;

            _filter = NotificationFilterManager.GetInstance();
            // The filter manager is obtained through GetInstance and its FilterChanged event is
            // what reloads this page after the filter screen or the priority and status pickers
            // change a value.
            _filter.FilterChanged += NotificationFilterChanged;

            PriorityItemsField = new ObservableCollection<Item>(_filter.GetTypeKeys().Select(val => new Item(val)));
            StatusItemsField = new ObservableCollection<Item>(_filter.GetStatusKeys().Select(val => new Item(val)));

            // The selected pickers start from the manager's current type and status, looked up
            // through its indexer, so they match the filter state already held there.
            PriorityField = new Item(_filter[_filter.FilterValues.NotificationType]);
            StatusField = new Item(_filter[_filter.FilterValues.Status]);

            _notificationMap = new Dictionary<string, List<Notification>>();
            _notificationFiltredMap = new Dictionary<string, List<Notification>>();
            _notificationGroups = new List<NotificationGroup>();


            _notificationTypesRepository = new NotificationTypesRepository();
            _carRepository = new CarRepository();

            ProgressField = 0;
        }

        protected override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            // The repositories are initialised before the download, because building group and
            // notification view objects reads localisations and cars from them.
            _notificationTypesRepository.Init();
            _carRepository.Init();

            await UploadNotifications(CurrentRange);

            ViewNotificationData();
        }

        /// <summary>
        /// Both requests use the same period converted to UTC with the configured offset, so groups
        /// and notifications describe the same window.
        /// </summary>
        private async Task DownloadNotificationData(DateTimeRange range, CancellationToken cts)
        {
            var groups = await _notificationManager.GetNotificationGroups(range.ToUTCRange(ConfigurationManager.Offset), cts);
            var notifications = await _notificationManager.GetNotifications(range.ToUTCRange(ConfigurationManager.Offset), cts);

            // Both collections are replaced once both answers are in, so a new range or search does
            // not add to the earlier data, and two overlapping loads (a new period reloads through
            // the range control and the filter event) neither add up nor pair one load's alerts
            // with the other's groups.
            _notificationGroups = groups;
            _notificationMap.Clear();

            // Each group's notifications are copied into a list with ToList. Because the map was
            // just cleared, the key check matters only if the response repeats a key, and then the
            // lists are joined.
            foreach (var notification in notifications)
            {
                var filtredList = notification.Value.ToList();

                if (!_notificationMap.ContainsKey(notification.Key))
                {
                    _notificationMap.Add(notification.Key, new List<Notification>());
                }

                _notificationMap[notification.Key].AddRange(filtredList);
            }
        }

        /// <summary>
        /// Runs three predicates in turn over each raw group: notification type, status, then the
        /// search text. Groups left with no match get no key at all, so they disappear from the
        /// page rather than show a zero count.
        /// </summary>
        private void SetFiltratedValues()
        {
            _notificationFiltredMap.Clear();

            foreach (var item in _notificationMap)
            {
                var element = item.Value
                    .Where(_filter.FilterPredicateNotificationType)
                    .Where(_filter.FilterPredicateNotificationStatus)
                    .Where(val => _filter.SearchNotificationPredicate(val, _filterString)).ToList();

                if (element.Count > 0)
                {
                    if (!_notificationFiltredMap.ContainsKey(item.Key))
                    {
                        _notificationFiltredMap.Add(item.Key, new List<Notification>());
                    }

                    _notificationFiltredMap[item.Key].AddRange(element);
                }
            }
        }

        /// <summary>
        /// The group list is replaced with a new collection, not updated in place. Any previously
        /// expanded group object is therefore no longer shown, which is why each rebuilding caller
        /// resets the expanded group first.
        /// </summary>
        private void SetNotificationGroup()
        {
            var valueList = new List<NotificationGroupViewModel>();

            foreach (var groupKey in _notificationFiltredMap.Keys)
            {
                // The group metadata is matched to the filtered key by GroupKey, and the count
                // passed in is the filtered count, not the raw one.
                valueList.Add(CreateGroupValue(_notificationGroups.FirstOrDefault(val => val.GroupKey.Equals(groupKey)), _notificationFiltredMap[groupKey].Count));
            }

            NotificationGroupsField = new ObservableRangeCollection<NotificationGroupViewModel>(valueList);
        }

        /// <summary>
        /// The group starts with an empty item list; items are created only when it is expanded,
        /// one page at a time.
        /// </summary>
        private NotificationGroupViewModel CreateGroupValue(NotificationGroup group, int elementCount)
        {
            var item = new NotificationGroupViewModel(group.GroupKey,
                _notificationTypesRepository[group.GroupKey].Localization,
                elementCount,
                new List<NotificationDataViewObject>());

            return item;
        }


        private async Task NotificationSetAsReadTapCommandMethod(NotificationDataViewObject notificationView)
        {
            // The dialog opens prefilled with the existing comment, and the entered text becomes
            // the new comment sent with the read request.
            var result = await this.OpenPopup<DescriptionDialogView, DialogResult<string>>(new Dictionary<string, object?>()
            {
                {"Title", AppResources.description},
                {"Description", notificationView.Comment},
                {"OkField", AppResources.btn_ok},
                {"CancelField", AppResources.btn_cancel},
            });

            if (result.IsValid)
            {
                var response = await _notificationManager.SetNotificationAsRead(notificationView.Id, result.Value, CancellationToken);

                // Item1 of the response marks success. Only then are the shown item and the raw
                // notification changed, so the next rebuild from the raw map keeps the read state
                // and the comment.
                if (response.Item1)
                {
                    notificationView.Comment = result.Value;
                    notificationView.Color = ColorConstants.Instance["NotificationStatusRead"];
                    notificationView.IsComment = !string.IsNullOrWhiteSpace(result.Value);

                    _notificationMap[notificationView.GroupId].FirstOrDefault(val => val.Id == notificationView.Id).EventType.Status = "read";
                    _notificationMap[notificationView.GroupId].FirstOrDefault(val => val.Id == notificationView.Id).Comment = result.Value;
                }

                // The message in Item2 is shown whether or not the request succeeded.
                await ShowTaskCompletePopup(AppResources.notification, response.Item2);
            }

            // Runs even when the dialog was cancelled.
            UpdateCompletePercent();

        }

        private async Task CarTapCommandMethod(NotificationDataViewObject notificationView)
        {
            // The same car dictionary is registered under the type name of each of the five car
            // tab view models, so every tab of the car screen receives the car before navigation.
            var carDictionary = new Dictionary<string, object?>()
            {
                {"Car", _carRepository[notificationView.CarId]}
            };

            ParametersService.Set(new ParametersInfo(typeof(SelectedCarInfoTabViewModel).Name,
                carDictionary ?? new Dictionary<string, object>()));
            ParametersService.Set(new ParametersInfo(typeof(SelectedCarTrackTabViewModel).Name,
                carDictionary ?? new Dictionary<string, object>()));
            ParametersService.Set(new ParametersInfo(typeof(SelectedCarDashboardsTabViewModel).Name,
                carDictionary ?? new Dictionary<string, object>()));
            ParametersService.Set(new ParametersInfo(typeof(SelectedCarTimelineViewModel).Name,
                carDictionary ?? new Dictionary<string, object>()));
            ParametersService.Set(new ParametersInfo(typeof(SelectedCarEventHistoryViewModel).Name,
                carDictionary ?? new Dictionary<string, object>()));

            var result = await this.NavigateTo<SelectedCarTabbedView>(default, carDictionary);
        }

        /// <summary>
        /// Accepts null so a tap can collapse the previous group even when none was expanded.
        /// Clearing the items means collapsed groups hold no view objects.
        /// </summary>
        private void CollapseGroup(NotificationGroupViewModel group)
        {
            if (group != null)
            {
                group.Clear();
                group.IsExpanded = false;
                PaginationCurrentPageField = 0;

                _currentExpandedGroup = null;
            }
        }

        /// <summary>
        /// The page is 0 here, so Skip receives -5, which LINQ treats as skipping nothing; the
        /// first five items are shown. The caller then sets the page to 1, which selects the same
        /// items.
        /// </summary>
        private void ExpandGroup(NotificationGroupViewModel group)
        {
            if (group != null)
            {
                group.IsExpanded = true;
                PaginationCurrentPageField = 0;

                var list = FilterByPage(group);

                _currentExpandedGroup = group;
                group.AddRange(list);
            }
        }

        /// <summary>
        /// Page numbers start at 1: page 3 skips (3 - 1) * 5 = 10 items and takes items 11 to 15 of
        /// the filtered group.
        /// </summary>
        private List<NotificationDataViewObject> FilterByPage(NotificationGroupViewModel group)
        {
            // список уведомлений на открытой странице
            return _notificationManager.CreateNotificationViewObjects(group.GroupKey,
                _notificationFiltredMap[group.GroupKey].Skip((PaginationCurrentPageField - 1) * NOTIFICATION_BY_PAGE).Take(NOTIFICATION_BY_PAGE),
                _carRepository);
        }

        /// <summary>
        /// Tapping the expanded group collapses it. Tapping any other group collapses the current
        /// one first, so at most one group is ever expanded.
        /// </summary>
        private void GroupTappedCommandMethod(NotificationGroupViewModel group)
        {
            if (group.IsExpanded)
            {
                CollapseGroup(group);
            }
            else
            {
                CollapseGroup(CurrentExpandedGroup);
                ExpandGroup(group);
            }

            // These notifications refresh the list and the pagination bar. The page is set to 1
            // afterwards through its own setter.
            OnPropertyChanged(nameof(NotificationGroupsField));
            OnPropertyChanged(nameof(PaginationVisibleField));
            OnPropertyChanged(nameof(PaginationPageCountField));
            OnPropertyChanged(nameof(PaginationCurrentPageField));

            PaginationCurrentPageField = 1;
        }

        /// <summary>
        /// The expanded group is dropped before the reload because the rebuilt group list replaces
        /// it.
        /// </summary>
        private async Task CurrentRangeChangedCommandMethod<T>(DateTimeRange range)
        {
            _currentExpandedGroup = null;

            await UploadNotifications(range);

            ViewNotificationData();
        }

        private async Task SelectedRangeChangedCommandMethod<T>(DateTimeRange range)
        {
            await SetFilterCommandMethod();
        }

        /// <summary>
        /// A loading indicator stays up around the navigation to the filter screen. The screen
        /// receives the current period and the one-year border that limits the choice.
        /// </summary>
        private async Task SetFilterCommandMethod()
        {
            DialogTraits.ShowLoading(this, "Загрузка");

            // The filter screen can change the period and the filters; the expanded group is
            // dropped only when a change rebuilds the groups (NotificationFilterChanged).

            await this.NavigateTo<NotificationFilterView>(VMNavigationMode.None, new Dictionary<string, object?>()
            {
                {"CurrentPeriod", CurrentRange},
                {"NavigationBorder", _calculationBorder}
            });

            DialogTraits.HideLoading(this);
        }

        /// <summary>
        /// Only the status changes, taken from the selected item's name; the current type and
        /// period are passed back unchanged. Priority below works the same way with the type.
        /// </summary>
        private Task SetStatusFilterCommandMethod()
        {
            _filter.SetFilter(_filter.FilterValues.NotificationType, _filter.GetStatus(StatusField.Name), CurrentRange);

            return Task.CompletedTask;
        }

        private Task SetPriorityFilterCommandMethod()
        {
            _filter.SetFilter(_filter.GetType(PriorityField.Name), _filter.FilterValues.Status, CurrentRange);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Being an event handler, it is async void, so exceptions from the reload are not returned
        /// to whoever raised FilterChanged. The period chosen in the filter becomes the current
        /// range before the reload.
        /// </summary>
        private async void NotificationFilterChanged(object sender, NotificationFiltrationElement e)
        {
            CurrentRange = e.Range;
            _currentExpandedGroup = null;

            await UploadNotifications(CurrentRange);
            ViewNotificationData();
        }

        /// <summary>
        /// Every reload goes through DownloadData with the view model's cancellation token, and the
        /// data fields are replaced inside DownloadNotificationData.
        /// </summary>
        private async Task UploadNotifications(DateTimeRange range)
        {
            await DownloadData(async cts => { await DownloadNotificationData(range, CancellationToken); },
                                true,
                                true);
        }

        /// <summary>
        /// A new search text triggers a full download for the current period, not just a re-filter
        /// of the data already held.
        /// </summary>
        private async Task SearchCommandMethod<T>(string parameter)
        {
            _filterString = parameter;
            _currentExpandedGroup = null;

            await UploadNotifications(CurrentRange);
            ViewNotificationData();
        }

        /// <summary>
        /// Page changes are ignored while no group is expanded. Otherwise the expanded group's
        /// items are replaced with the chosen page.
        /// </summary>
        private void CurrentPageChangedCommandMethod(int page)
        {
            if (CurrentExpandedGroup != null)
            {
                PaginationCurrentPageField = page;

                var group = CurrentExpandedGroup;

                var list = FilterByPage(group);
                group.ReplaceRange(list);
            }
        }

        /// <summary>
        /// Order matters: the filtered map must be rebuilt before the groups that read it. Progress
        /// is computed from the raw map, so it ignores the filters.
        /// </summary>
        private void ViewNotificationData()
        {
            SetFiltratedValues();
            SetNotificationGroup();
            UpdateCompletePercent();

            StatusTextField = _filter[_filter.FilterValues.Status];
            PriorityTextField = _filter[_filter.FilterValues.NotificationType];

            OnPropertyChanged(nameof(PaginationVisibleField));
            OnPropertyChanged(nameof(PaginationPageCountField));
        }

        /// <summary>
        /// Counts new and read notifications across all raw groups. With 3 new and 1 read the
        /// progress is 1 / 4 = 0.25, shown as "25%"; with no new or read items it stays 0; with
        /// only read items it is 1, shown as "100%".
        /// </summary>
        private void UpdateCompletePercent()
        {
            var newCount = _notificationMap.Select(val => val.Value).SelectMany(val => val).Count(val => val.Status == NotificationStatus.New);
            var readCount = _notificationMap.Select(val => val.Value).SelectMany(val => val).Count(val => val.Status == NotificationStatus.Read);

            double progress = 0;

            if (newCount == 0 && readCount == 0)
            {

            }
            else if (readCount > 0 && newCount == 0)
            {
                progress = 1;
            }
            else
            {
                // Rounding to two places here means the shown percentage is always a whole number;
                // for example 1 of 3 read gives 0.33, shown as "33%".
                progress = Math.Round(readCount / (double)(newCount + readCount), 2);
            }

            PercentField = PERCENT_TEMPLATE.Replace("{percent}", Math.Round(progress * 100, 0).ToString());

            ProgressField = progress;
        }

        protected override void StateChanged(StateOfView state)
        {

        }
    }
}
