/*
 * Holds a titled group of sensor data views, identified by an integer key, and passes the item
 * count and items to the observable collection group base.
 */
using Lormenex.Mobile.Models.ViewObjects;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using System.Collections.Generic;

namespace Lormenex.Mobile.ViewModels.GroupViewModels
{
    public class CarInfoGroupViewModel : ObservableCollectionGroupViewModel<BaseSensorDataView>
    {
        public int GroupKey { get; set; }

		public string Title 
		{
			get { return Get<string>(null); } 
			set { Set(value); }
		}

        public CarInfoGroupViewModel(int groupKey, string title, int count, IEnumerable<BaseSensorDataView> collection) : base(count, collection)
        {
            Title = title;
            GroupKey = groupKey;
        }

        /// <summary>
        /// Equality rests on GroupKey alone, so two groups with key 3 but different titles or items
        /// compare equal; GetHashCode uses the same key to stay consistent with it.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || ! (obj is CarInfoGroupViewModel)) return false;

            CarInfoGroupViewModel model = (CarInfoGroupViewModel)obj;
            return GroupKey == model.GroupKey;
        }

        public override int GetHashCode()
        {
            return GroupKey.GetHashCode();
        }
    }
}
