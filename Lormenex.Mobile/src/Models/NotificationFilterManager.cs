/*
 * Holds the app-wide notification filter, plus tables that map localized labels to notification
 * types and statuses. The lazy singleton is created on first access, but its label tables stay
 * empty until Initialize runs Init. Init fills the tables and then calls Reset, which sets the
 * filter to the first type and status entries with an infinite date range. SetFilter replaces the
 * filter, sets IsUpdate and raises FilterChanged, while Reset and SoftReset only clear IsUpdate
 * and raise nothing. The predicate methods test notifications and groups against the current
 * FilterValues.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.Models.Entitys;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lormenex.Mobile.Models
{
    public class NotificationFilterManager
    {
        /// <summary>
        /// The true argument makes Lazy create the instance in a thread-safe way, so concurrent
        /// first calls all get one instance.
        /// </summary>
        private static readonly Lazy<NotificationFilterManager> LazyInstance = new Lazy<NotificationFilterManager>(() => new NotificationFilterManager(), true);

        public static void Initialize()
        {
            LazyInstance.Value.Init();
        }

        private void Init()
        {
            // Clearing first lets Init run again without Add failing on labels stored by an
            // earlier run.
            _notificationTypeKeys.Clear();
            _notificationStatusKeys.Clear();

            // The keys are localized strings, so two resources that resolve to the same text make
            // Add throw. A missing resource gives a null key, which Add also rejects.
            _notificationTypeKeys.Add(AppResources.ResourceManager.GetString("proprity_all"), NotificatonType.All);
            _notificationTypeKeys.Add(AppResources.ResourceManager.GetString("priority_low"), NotificatonType.Info);
            _notificationTypeKeys.Add(AppResources.ResourceManager.GetString("priority_medium"), NotificatonType.Warning);
            _notificationTypeKeys.Add(AppResources.ResourceManager.GetString("priority_high"), NotificatonType.Emergency);

            _notificationStatusKeys.Add(AppResources.ResourceManager.GetString("status_notification_all"), NotificationStatus.All);
            _notificationStatusKeys.Add(AppResources.ResourceManager.GetString("status_notification_new"), NotificationStatus.New);
            _notificationStatusKeys.Add(AppResources.ResourceManager.GetString("status_notification_read"), NotificationStatus.Read);
            _notificationStatusKeys.Add(AppResources.ResourceManager.GetString("status_notification_archive"), NotificationStatus.Archive);
            Reset();
        }

        public static NotificationFilterManager GetInstance()
        {
            return LazyInstance.Value;
        }

        public static void Reset()
        {
            // First() takes the first enumerated value of each table, and it throws if Initialize
            // has not yet filled them. The new filter is not announced through FilterChanged.
            GetInstance().FilterValues = new NotificationFiltrationElement()
            {
                NotificationType = GetInstance()._notificationTypeKeys.Values.First(),
                Status = GetInstance()._notificationStatusKeys.Values.First(),
                Range = DateTimeRange.Infinity
            };
            SoftReset();
        }

        public static void SoftReset()
        {
            GetInstance().IsUpdate = false;
        }

        public void SetFilter(NotificatonType nType, NotificationStatus status, DateTimeRange range)
        {
            FilterValues = new NotificationFiltrationElement()
            {
                NotificationType = nType,
                Status = status,
                Range = range
            };
            // IsUpdate stays true until Reset or SoftReset clears it.
            IsUpdate = true;

            OnFilterChanged();
        }

        public bool IsUpdate { get; private set; }

        public event EventHandler<NotificationFiltrationElement> FilterChanged;

        /// <summary>
        /// Until Init runs Reset, this holds the struct's default values.
        /// </summary>
        public NotificationFiltrationElement FilterValues { get; private set; }

        private void OnFilterChanged()
        {
            FilterChanged?.Invoke(this, FilterValues);
        }

        private Dictionary<string, NotificatonType> _notificationTypeKeys = new();

        public NotificatonType GetType(string key)
        {
            // An unknown label falls back to Info instead of failing.
            return _notificationTypeKeys.ContainsKey(key)
                        ? _notificationTypeKeys[key]
                        : NotificatonType.Info;
        }

        public List<string> GetTypeKeys()
        {
            return _notificationTypeKeys.Keys.ToList();
        }

        public string this[NotificatonType key]
        {
            get
            {
                // This reverse lookup scans the table and returns the first label mapped to the
                // type, or an empty string if none is.
                return _notificationTypeKeys.Values.Contains(key) ? _notificationTypeKeys.FirstOrDefault(val => val.Value == key).Key : string.Empty;
            }
        }

        private Dictionary<string, NotificationStatus> _notificationStatusKeys = new();

        public NotificationStatus GetStatus(string key)
        {
            // An unknown label falls back to New.
            return _notificationStatusKeys.ContainsKey(key)
                        ? _notificationStatusKeys[key]
                        : NotificationStatus.New;
        }

        public List<string> GetStatusKeys()
        {
            return _notificationStatusKeys.Keys.ToList();
        }

        /// <summary>
        /// Empty groups are always rejected.
        /// </summary>
        public bool FilterPredicateGroup(NotificationGroup group)
        {
            if (group.Count == 0)
            {
                return false;
            }
            // Only NotificationType and Status take part here; Range is not checked by this
            // predicate.
            if (FilterValues.NotificationType == NotificatonType.All && FilterValues.Status == NotificationStatus.All)
            {
                return true;
            }
            bool test = false;
            // Each All acts as a wildcard for its own field. Example: type All with status New
            // passes any non-empty group whose Status is New, whatever its type. Type Emergency
            // with status Read needs both fields to match.
            if(FilterValues.NotificationType == NotificatonType.All && FilterValues.Status != NotificationStatus.All)
            {
                if (group.Status == FilterValues.Status) test = true;
            }
            if(FilterValues.NotificationType != NotificatonType.All && FilterValues.Status == NotificationStatus.All)
            {
                if (group.NotificationType == FilterValues.NotificationType) test = true;
            }
            if(FilterValues.NotificationType != NotificatonType.All && FilterValues.Status != NotificationStatus.All)
            {
                if (group.NotificationType == FilterValues.NotificationType && group.Status == FilterValues.Status) test = true;
            }
            return test;
        }

        public bool FilterPredicateNotificationType(Notification notification)
        {
            if (FilterValues.NotificationType == NotificatonType.All)
            {
                return true;
            }
            return notification.Type == FilterValues.NotificationType;
        }

        public bool FilterPredicateNotificationStatus(Notification notification)
        {
            if (FilterValues.Status == NotificationStatus.All)
            {
                return true;
            }
            return notification.Status == FilterValues.Status;
        }

        public bool SearchNotificationPredicate(Notification notification, string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return true;
            }
            // Title is checked before Message. string.Contains compares ordinally and is
            // case-sensitive, so "alarm" does not match "Alarm". Message holds the text that
            // MapNotification also parses as HTML, so a match can fall inside markup.
            if (notification.Title.Contains(searchText))
            {
                return true;
            }
            return notification.Message.Contains(searchText);
        }

        public string this[NotificationStatus key]
        {
            get
            {
                // This is the same reverse lookup as the type indexer, and it gives an empty
                // string for a status with no label.
                return _notificationStatusKeys.Values.Contains(key) ? _notificationStatusKeys.FirstOrDefault(val => val.Value == key).Key : string.Empty;
            }
        }
    }

    public struct NotificationFiltrationElement
    {
        public NotificatonType NotificationType { get; set; }
        public NotificationStatus Status { get; set; }
        public DateTimeRange Range { get; set; }
        /// <summary>
        /// Emptiness depends only on Range; the type and status fields are not consulted.
        /// </summary>
        public bool IsEmpty { get => Range.IsNull; }
    }
}
