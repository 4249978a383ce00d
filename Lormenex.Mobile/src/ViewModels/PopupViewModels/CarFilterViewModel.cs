/*
 * Backs a car filter popup that shows the same car set twice, grouped once by object group and
 * once by car type, with check boxes for all cars, for each group or type header, and for each car
 * row. The check state lives in CarFilterManager, and the view models here mirror it. Every check
 * command writes to the manager first and then recomputes the header boxes. Header rows hold child
 * rows only while expanded, so each command handles a collapsed header by asking the manager for
 * its elements instead of walking rows. LoadDataAsync initialises the repositories and builds both
 * lists, and the favourite star rebuilds them.
 */
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.FiltrationElements;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using CommunityToolkit.Mvvm.Input;
using SyroNex.VirtualizeListView;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lormenex.Mobile.ViewModels.PopupViewModels
{
    public class CarFilterViewModel : BasePopupViewModel
    {
        /// <summary>
        /// Comes from the navigation parameters instead of being created here. LoadDataAsync calls
        /// Init on it and links it to the car repository, so it must be set before data loads.
        /// </summary>
        private GroupsRepository _groupsRepository = null;
        private CarRepository _carRepository = null;

        /// <summary>
        /// Local copy of the favourite-cars setting. FavouriteStarCommandMethod flips it and writes
        /// it back to ConfigurationManager, and SetFavouriteIcon reads it.
        /// </summary>
        bool _isFavourite;

        /// <summary>
        /// Each read of a command property calls MakeAsyncCommand again, so a new command object is
        /// built on every access. The bool argument is the new state of the all-cars box in the
        /// group tab.
        /// </summary>
        public ICommand AllCarForGroupCheckedChangedCommand => MakeAsyncCommand<bool>(AllCarForGroupCheckedChangedCommandMethod);
        public ICommand AllCarForTypeCheckedChangedCommand => MakeAsyncCommand<bool>(AllCarForTypeCheckedChangedCommandMethod);
        public ICommand CarGroupFilterTapCommand => MakeAsyncCommand<CarFilterObjectViewModel<ObjectGroup>>(CarGroupFilterTapCommandMethod);
        public ICommand CarGroupFilterCheckCommand => MakeAsyncCommand<CarFilterObjectViewModel<ObjectGroup>>(CarGroupFilterCheckCommandMethod);
        public ICommand CarGroupItemCheckCommand => MakeAsyncCommand<CarCheckElement>(CarGroupItemCheckCommandMethod);
        public ICommand CarTypeFilterTapCommand => MakeAsyncCommand<CarFilterObjectViewModel<CarType>>(CarTypeFilterTapCommandMethod);
        public ICommand CarTypeFilterCheckCommand => MakeAsyncCommand<CarFilterObjectViewModel<CarType>>(CarTypeFilterCheckCommandMethod);
        public ICommand CarTypeItemCheckCommand => MakeAsyncCommand<CarCheckElement>(CarTypeItemCheckCommandMethod);
        public ICommand FavouriteStarCommand => MakeAsyncCommand(FavouriteStarCommandMethod);
        public ICommand BackgroundClickCommand => MakeAsyncCommand(BackgroundClickCommandMethod);

        /// <summary>
        /// Header rows of the group tab. Collapsing a header clears its child rows, so a Count of 0
        /// is treated as collapsed, not as having no cars.
        /// </summary>
        public ObservableCollection<CarFilterObjectViewModel<ObjectGroup>> ObjectsGroupedByGroupField
        {
            get => Get<ObservableCollection<CarFilterObjectViewModel<ObjectGroup>>>();
            set => Set(value);
        }
        public ObservableCollection<CarFilterObjectViewModel<CarType>> ObjectsGroupedByTypeField
        {
            get => Get<ObservableCollection<CarFilterObjectViewModel<CarType>>>();
            set => Set(value);
        }
        public int ObjectCount
        {
            get => Get<int>();
            set => Set(value);
        }
        /// <summary>
        /// True only when every element the manager reports is checked.
        /// </summary>
        public bool AllCarSelected
        {
            get => Get<bool>();
            set => Set(value);
        }
        public string FavouriteStarIcon
        {
            get => Get<string>();
            set => Set(value);
        }
        public CarFilterViewModel()
        {
            ObjectsGroupedByGroupField = new ObservableCollection<CarFilterObjectViewModel<ObjectGroup>>();
            ObjectsGroupedByTypeField = new ObservableCollection<CarFilterObjectViewModel<CarType>>();
            _carRepository = new CarRepository();
        }
        /// <summary>
        /// Reads the group repository that the caller passed under the "GroupsRepository" key,
        /// before the base handling runs.
        /// </summary>
        public override void OnSetNavigationParams()
        {
            _groupsRepository = GetParameter<GroupsRepository>("GroupsRepository");
            base.OnSetNavigationParams();
        }
        protected async override Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            _isFavourite = ConfigurationManager.IsFavouriteCars;

            // Repository setup and list building run off the UI thread. Both repositories are
            // initialised before IncludeGroups links them.
            await Task.Run(() =>
            {
                _carRepository.Init();
                _groupsRepository.Init();
                _carRepository.IncludeGroups(_groupsRepository);
                SetCarsToList();
            });
            // Runs after the await, once the lists have been built.
            SetFavouriteIcon();
        }
        private void SetCarsToList()
        {
            // Replaces both collections with the manager's current groupings, so headers and
            // counts follow any change to the manager's car set.
            ObjectsGroupedByGroupField = new ObservableCollection<CarFilterObjectViewModel<ObjectGroup>>(CarFilterManager.GetGroupingByGroup());
            ObjectsGroupedByTypeField = new ObservableCollection<CarFilterObjectViewModel<CarType>>(CarFilterManager.GetGroupingByType());

            var items = CarFilterManager.GetAllCheckedElements();
            // Min over bools works because false sorts before true: [true, false, true] yields
            // false, and only an all-true sequence yields true. Min throws on an empty sequence,
            // so the empty case is set to false separately.
            if (items.Any())
            {
                AllCarSelected = (CarFilterManager.GetAllCheckedElements()).Min(val => val.IsChecked);
            }
            else
            {
                AllCarSelected = false;
            }
            ObjectCount = CarFilterManager.Count();
        }

        private Task FavouriteStarCommandMethod()
        {
            // The flipped flag is persisted, the manager is reinitialised with it, and both lists
            // are regenerated so headers, counts and AllCarSelected match the new set.
            _isFavourite = !_isFavourite;
            ConfigurationManager.IsFavouriteCars = _isFavourite;

            CarFilterManager.Initialize(ConfigurationManager.IsFavouriteCars);
            SetCarsToList();
            SetFavouriteIcon();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Tapping outside the popup dismisses it.
        /// </summary>
        private Task BackgroundClickCommandMethod()
        {
            OnDismiss();
            return Task.CompletedTask;
        }

        private void SetFavouriteIcon()
        {
            if (_isFavourite)
            {
                FavouriteStarIcon = ImageConstants.FAVOURITE_ON;
            }
            else
            {
                FavouriteStarIcon = ImageConstants.FAVOURITE_OFF;
            }
        }

        /// <summary>
        /// For types that have child rows, both the rows and the manager state are set, so the
        /// visible boxes change too. For other types only the manager state changes. Header boxes
        /// are then recomputed from the result.
        /// </summary>
        private Task AllCarForTypeCheckedChangedCommandMethod(bool isChecked)
        {
            ObjectsGroupedByTypeField.ForEach(val =>
            {
                if (val.ItemsCount > 0)
                {
                    val.ForEach(v =>
                    {
                        v.IsChecked = isChecked;
                        CarFilterManager.SetState(v.Car, isChecked);
                    });
                }
                else
                {
                    var elements = CarFilterManager.GetCheckedElements(val.Object);
                    elements.ForEach(b =>
                    {
                        CarFilterManager.SetState(b.Car, isChecked);
                    });
                }
            });
            SetCheckVisual();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Expanding copies the type's elements from the manager into the header as child rows.
        /// Collapsing clears them, so the next expansion shows the current state. The whole toggle,
        /// including the loading flag, runs in the main-thread callback because it changes bound
        /// collections.
        /// </summary>
        private async Task CarTypeFilterTapCommandMethod(CarFilterObjectViewModel<CarType> param)
        {
            if (param == null) return;
            InvokeInMainThread(() =>
            {
                param.IsLoading = true;
                param.IsExpanded = !param.IsExpanded;
                if (param.IsExpanded)
                {
                    var elements = CarFilterManager.GetCheckedElements(param.Object);
                    var list = elements.ToList();
                    elements.ForEach(val => param.Add(val));
                }
                else
                {
                    param.Clear();
                }
                param.IsLoading = false;
            });
        }
        /// <summary>
        /// Finds the header in the list with the same type id and applies its new check state to
        /// all its cars. This goes through the visible rows when expanded and through the manager
        /// when collapsed. AllCarSelected and the header boxes are then recomputed.
        /// </summary>
        private Task CarTypeFilterCheckCommandMethod(CarFilterObjectViewModel<CarType> param)
        {
            if (param == null) return Task.CompletedTask;

            var elem = ObjectsGroupedByTypeField.Where(val => val.Object.Id == param.Object.Id).FirstOrDefault();

            if (elem.Count > 0)
            {
                elem.ForEach(val =>
                {
                    val.IsChecked = param.IsChecked;
                    CarFilterManager.SetState(val.Car, param.IsChecked);
                });
            }
            else
            {
                var elements = CarFilterManager.GetCheckedElements(elem.Object);
                elements.ForEach(val =>
                {
                    CarFilterManager.SetState(val.Car, param.IsChecked);
                });
            }

            AllCarSelected = (CarFilterManager.GetAllCheckedElements()).Min(val => val.IsChecked);
            SetCheckVisual();
            return Task.CompletedTask;
        }
        /// <summary>
        /// Rows with an id of zero or less are ignored. The car is looked up in the repository by
        /// id, so the manager receives the repository's instance and not the row's Car object.
        /// </summary>
        private Task CarTypeItemCheckCommandMethod(CarCheckElement param)
        {
            if (param.Car.Id > 0)
            {
                var car = _carRepository[param.Car.Id];

                CarFilterManager.SetState(car, param.IsChecked);
                AllCarSelected = (CarFilterManager.GetAllCheckedElements()).Min(val => val.IsChecked);
                SetCheckVisual();
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Same walk as the type-tab version, but null headers are skipped.
        /// </summary>
        private Task AllCarForGroupCheckedChangedCommandMethod(bool isChecked)
        {
            ObjectsGroupedByGroupField.ForEach(val =>
            {
                if (val != null && val.Count > 0)
                {
                    val.ForEach(v =>
                    {
                        v.IsChecked = isChecked;
                        CarFilterManager.SetState(v.Car, isChecked);
                    });
                }
                else if (val != null)
                {
                    var elements = CarFilterManager.GetCheckedElements(val.Object);
                    elements.ForEach(b =>
                    {
                        CarFilterManager.SetState(b.Car, isChecked);
                    });
                }
            });
            SetCheckVisual();
            return Task.CompletedTask;
        }
        /// <summary>
        /// Group-tab counterpart of CarTypeFilterCheckCommandMethod. It matches the header by group
        /// id and applies the header's check state to its rows or to the manager's elements.
        /// </summary>
        private Task CarGroupFilterCheckCommandMethod(CarFilterObjectViewModel<ObjectGroup> param)
        {
            var elem = ObjectsGroupedByGroupField.Where(val => val.Object.Id == param.Object.Id).FirstOrDefault();
            if (elem != null && elem.Count > 0)
            {
                elem.ForEach(val =>
                {
                    val.IsChecked = param.IsChecked;
                    CarFilterManager.SetState(val.Car, param.IsChecked);
                });
            }
            else
            {
                var elements = CarFilterManager.GetCheckedElements(elem.Object);
                elements.ForEach(val =>
                {
                    CarFilterManager.SetState(val.Car, param.IsChecked);
                });
            }

            AllCarSelected = (CarFilterManager.GetAllCheckedElements()).Min(val => val.IsChecked);

            SetCheckVisual();
            return Task.CompletedTask;
        }
        /// <summary>
        /// IsLoading is raised before the expansion work is queued and lowered after the background
        /// task completes. The toggle itself is posted to the main thread because it changes a
        /// bound collection.
        /// </summary>
        private async Task CarGroupFilterTapCommandMethod(CarFilterObjectViewModel<ObjectGroup> param)
        {
            if (param == null) return;
            param.IsLoading = true;
            var taskLoadItems = Task.Run(() =>
            {
                InvokeInMainThread(() =>
                {
                    param.IsExpanded = !param.IsExpanded;
                    if (param.IsExpanded)
                    {
                        var elements = CarFilterManager.GetCheckedElements(param.Object);
                        var list = elements.ToList();
                        param.AddRange(list);
                    }
                    else
                    {
                        param.Clear();
                    }
                });
            });
            await Task.WhenAll(taskLoadItems);
            param.IsLoading = false;
        }
        /// <summary>
        /// Group-tab counterpart of the type row check. It sets the repository's car in the
        /// manager, then refreshes the header boxes and AllCarSelected.
        /// </summary>
        private Task CarGroupItemCheckCommandMethod(CarCheckElement param)
        {
            if (param.Car.Id > 0)
            {
                var car = _carRepository[param.Car.Id];

                CarFilterManager.SetState(car, param.IsChecked);
                SetCheckVisual();
                AllCarSelected = (CarFilterManager.GetAllCheckedElements()).Min(val => val.IsChecked);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Recomputes the headers of both tabs, because a manager state change made from one tab
        /// can affect headers in the other.
        /// </summary>
        private void SetCheckVisual()
        {
            SetGroupCheckVisual();
            SetTypeCheckVisual();
        }

        /// <summary>
        /// A header is checked only if all its cars are: Min over its rows when expanded, or over
        /// the manager's elements when collapsed. For example, rows [true, true] give true and
        /// [true, false] give false.
        /// </summary>
        private void SetGroupCheckVisual()
        {
            ObjectsGroupedByGroupField.ForEach(val =>
            {
                if (val != null && val.Count > 0)
                {
                    val.IsChecked = val.Min(b => b.IsChecked);
                }
                else if (val != null)
                {
                    var elements = CarFilterManager.GetCheckedElements(val.Object);
                    val.IsChecked = elements.Min(d => d.IsChecked);
                }
            });
        }

        /// <summary>
        /// Does the same as SetGroupCheckVisual for the type headers.
        /// </summary>
        private void SetTypeCheckVisual()
        {
            ObjectsGroupedByTypeField.ForEach(val =>
            {
                if (val != null && val.Count > 0)
                {
                    val.IsChecked = val.Min(b => b.IsChecked);
                }
                else if (val != null)
                {
                    var elements = CarFilterManager.GetCheckedElements(val.Object);
                    val.IsChecked = elements.Min(d => d.IsChecked);
                }
            });
        }

        /// <summary>
        /// Overridden to do nothing, so cancelling runs no base behaviour.
        /// </summary>
        public override Task CancelCommandMethod()
        {
            return Task.CompletedTask;
        }
    }
}
