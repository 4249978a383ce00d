/*
 * Keeps one shared filter over the car list: each car maps to a check element that starts checked,
 * and cars are also indexed by group and by type so grouped filters can be shown. Initialize loads
 * groups, types and cars from the repositories, optionally keeps only favourites, and fills all
 * three dictionaries. Every other static member reads or changes that data, so Initialize must run
 * first. A group or type counts as checked only when all its cars are checked. Changing a check
 * does not raise OnChengeState by itself; callers raise it through RaiseChangeState. It also maps
 * a car's current state to the filtration tags that state matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lormenex.Mobile.Core;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.FiltrationElements;
using Lormenex.Mobile.ViewModels.PopupViewModels;

namespace Lormenex.Mobile.Models
{
    /// <summary>
    /// Класс для хранения информации о фильтруемых машинах
    /// </summary>
    public class CarFilterManager
    {
        #region Fields
        /// <summary>
        /// Содержит информацию об отношениях <see cref="Car"/> к <see cref="CarCheckElement"/>
        /// </summary>
        private Dictionary<Car, CarCheckElement> _carFilterData;
        /// <summary>
        /// Содержит информацию об отношениях <see cref="ObjectGroup"/> к  <see cref="Car"/>
        /// </summary>
        private Dictionary<ObjectGroup, List<Car>> _carByGroup;
        /// <summary>
        /// Содержит информацию об отношениях <see cref="CarType"/> к <see cref="Car"/>
        /// </summary>
        private Dictionary<CarType, List<Car>> _carByType;

        private object _carLock = new object();

        /// <summary>
        /// Created on first access with thread-safe initialization; every static member goes
        /// through Value, so all callers share this one instance.
        /// </summary>
        private static readonly Lazy<CarFilterManager> LazyInstance = new Lazy<CarFilterManager>(() => new CarFilterManager(), true);
        #endregion
        #region Methods
        #region Static
        /// <summary>
        /// Инициализирует <see cref="_carFilterData"/>, <see cref="_carByGroup"/> и <see cref="_carByType"/>
        /// </summary>
        public static void Initialize(bool useFavouriteCars = false) => LazyInstance.Value.Init(useFavouriteCars);
        /// <summary>
        /// Создает фильтрацию по группам
        /// </summary>
        public static IEnumerable<CarFilterObjectViewModel<ObjectGroup>> GetGroupingByGroup() => LazyInstance.Value.getGroupingByGroup();
        /// <summary>
        /// Создает фильтрацию по типу
        /// </summary>
        public static IEnumerable<CarFilterObjectViewModel<CarType>> GetGroupingByType() => LazyInstance.Value.getGroupingByType();
        /// <summary>
        /// Проверка состояния выделенности элементов
        /// </summary>
        /// <returns>Перечисляемая коллекция состояний</returns>
        public static IEnumerable<CarCheckElement> GetCheckedElements(ObjectGroup og) => LazyInstance.Value.getCheckedElements(og);
        /// <summary>
        /// Возвращает все
        /// </summary>
        public static IEnumerable<CarCheckElement> GetAllCheckedElements() => LazyInstance.Value.getAllCheckedElements();
        /// <summary>
        /// Returns the dictionary's live value collection, so later Add or SetState calls show
        /// through it; it holds every car, checked or not.
        /// </summary>
        private IEnumerable<CarCheckElement> getAllCheckedElements() => _carFilterData.Values;
        /// <summary>
        /// Проверка состояния выделенности элементов
        /// </summary>
        /// <returns>Перечисляемая коллекция состояний</returns>
        public static IEnumerable<CarCheckElement> GetCheckedElements(CarType type) => LazyInstance.Value.getCheckedElements(type);

        private IEnumerable<CarFilterObjectViewModel<ObjectGroup>> getGroupingByGroup()
        {
            // The query is deferred: new view models are built on each enumeration and take the
            // check states of that moment.
            var result = _carByGroup.Keys.Select(val => {
                var carsInGroup = _carByGroup[val];
                var checkElements = carsInGroup.Select(v => _carFilterData[v].IsChecked);
                // Min over bools gives false if any car is unchecked and true only when all are,
                // e.g. states {true, false, true} give false; the list is never empty because
                // SetCarGroups creates it together with its first car, so Min does not throw.
                var isChecked = checkElements.Min();

                // The group name is passed twice, and the view model gets the car count but an
                // empty element list.
                return new CarFilterObjectViewModel<ObjectGroup>(val, val.Name, val.Name, carsInGroup.Count(), new List<CarCheckElement>())
                {
                    IsChecked = isChecked
                };
            });
            return result;
        }
        private IEnumerable<CarFilterObjectViewModel<CarType>> getGroupingByType()
        {
            var result = _carByType.Keys.Select(val => {
                var carsInGroup = _carByType[val];
                var checkElements = carsInGroup.Select(v => _carFilterData[v].IsChecked);
                // Same all-checked rule as for groups; type lists are likewise created only
                // together with a car.
                var isChecked = checkElements.Min();

                return new CarFilterObjectViewModel<CarType>(val, val.Name, val.Name, carsInGroup.Count(), new List<CarCheckElement>())
                {
                    IsChecked = isChecked
                };
            });
            return result;
        }
        private IEnumerable<CarCheckElement> getCheckedElements(ObjectGroup og)
        {
            // Throws KeyNotFoundException for a group met by no car during Init, since only those
            // groups are keys.
            var carsInGroup = _carByGroup[og];
            // Scans every filter entry and keeps those whose car is in the group's list; it
            // returns the existing check elements, so changing them changes the filter, and the
            // query is deferred.
            var result = _carFilterData.Where(val => carsInGroup.Contains(val.Key)).Select(val => val.Value);
            return result;
        }
        private IEnumerable<CarCheckElement> getCheckedElements(CarType type)
        {
            // Same lookup as for groups; a type with no cars from Init throws.
            var cars = _carByType[type];
            var result = _carFilterData.Where(val => cars.Contains(val.Key)).Select(val => val.Value);
            return result;
        }

        /// <summary>
        /// Добавляет машину в фильтрацию
        /// </summary>
        /// <param name="car">Добавляемая машина</param>
        public static void Add(Car car)
        {
            // A car already present keeps its element and state; a new car starts checked. Going
            // through LazyInstance.Value means Init's own calls land in the same instance.
            if (!LazyInstance.Value._carFilterData.ContainsKey(car)) {
                LazyInstance.Value._carFilterData.Add(car, new CarCheckElement(car, true));
            }
        }
        /// <summary>
        /// Изменяет состояние машинки
        /// </summary>
        public static void SetState(Car car, bool state)
        {
            // Cars not in the filter are ignored, and no event is raised here.
            if (LazyInstance.Value._carFilterData.ContainsKey(car)) {
                LazyInstance.Value._carFilterData[car].IsChecked = state;
            }
        }
        /// <summary>
        /// Количество машин в фильтре
        /// </summary>
        public static int Count() => LazyInstance.Value.CarCount();
        /// <summary>
        /// Возвращает состояние <see cref="Car"/>, true - если <paramref name="car"/> checked, <para>false</para> если <paramref name="car"/> uncheking
        /// </summary>
        public static bool GetState(Car car) => LazyInstance.Value[car];
        /// <summary>
        /// Событие, когда меняетя состояние одной из Машин - необходимо используется с +=
        /// </summary>
        public static event Action OnChengeState;
        /// <summary>
        /// Вызвать событие
        /// </summary>
        public static void RaiseChangeState() => OnChengeState?.Invoke();
        #endregion
        #region Non-static
        /// <summary>
        /// Инициализирует <see cref="_carFilterData"/>, <see cref="_carByGroup"/> и <see cref="_carByType"/>
        /// </summary>
        private void Init(bool useFavouriteCars = false)
        {
            // New dictionaries replace the old ones, so calling Initialize again drops all earlier
            // check states.
            _carFilterData = new Dictionary<Car, CarCheckElement>();
            _carByGroup = new Dictionary<ObjectGroup, List<Car>>();
            _carByType = new Dictionary<CarType, List<Car>>();

            GroupsRepository groups = new GroupsRepository();
            CarTypesRepository types = new CarTypesRepository();
            CarRepository carRepository = new CarRepository();

            // All three repositories are loaded before groups are linked into the cars.
            groups.Init();
            types.Init();
            carRepository.Init();

            carRepository.IncludeGroups(groups);
            // With useFavouriteCars false every car passes; with true only cars flagged by id in
            // FavouriteCarManager. The Where is lazy, so the three calls below each enumerate the
            // repository and run the test again.
            var filteredCars = carRepository.Where(val => (useFavouriteCars && FavouriteCarManager.Instance[val.Id]) || !useFavouriteCars);
            AddCarsToList(filteredCars);
            SetCarGroups(filteredCars, groups);
            SetCarTypes(filteredCars, types);
        }
        /// <summary>
        /// Добавление машин в <see cref="List{Car}"/>
        /// </summary>
        private void AddCarsToList(IEnumerable<Car> cars)
        {
            foreach (var car in cars) {
                Add(car);
            }
        }
        /// <summary>
        /// Узнать состояние фильтра для его дальнеших действий
        /// </summary>
        private bool this[Car car]
        {
            // A null car or one not in the filter reads as unchecked instead of throwing.
            get => (car != null && _carFilterData.ContainsKey(car)) ? _carFilterData[car].IsChecked : false;
        }
        /// <summary>
        /// Кол-во машин в фильтре
        /// </summary>
        private int CarCount() => _carFilterData.Count;
        /// <summary>
        /// Установить группы для машин
        /// </summary>
        private void SetCarGroups(IEnumerable<Car> carRepository, GroupsRepository groupsRepository)
        {
            foreach(var item in carRepository)
            {
                // A car may belong to several groups and is added to each one's list; a group key
                // is created with the first car found for it.
                foreach (var og in groupsRepository[item.Id, ObjectType.Car]) {
                    if (!_carByGroup.ContainsKey(og)) {
                        _carByGroup.Add(og, new List<Car>());
                    }
                    _carByGroup[og].Add(item);
                }
            }
        }
        /// <summary>
        /// Установить типы машин для машин
        /// </summary>
        private void SetCarTypes(IEnumerable<Car> carRepository, CarTypesRepository carTypesRepository)
        {
            foreach (var item in carRepository) {
                // Each car goes into exactly one type list, chosen by its TypeId.
                var ct = carTypesRepository[item.TypeId];
                if (!_carByType.ContainsKey(ct)) {
                    _carByType.Add(ct, new List<Car>());
                }
                _carByType[ct].Add(item);
            }
        }
        #endregion
        #endregion

        public static List<CarCurrentStateFiltrationType> GetFiltrationTypeByCurrentState(CarCurrentState currentState)
            => LazyInstance.Value.getFiltrationTypeByCurrentState(currentState);

        private List<CarCurrentStateFiltrationType> getFiltrationTypeByCurrentState(CarCurrentState currentState)
        {
            List<CarCurrentStateFiltrationType> types = new List<CarCurrentStateFiltrationType>();
            // A missing state is tagged as both NoData and NoCoordinates and gets neither Online
            // nor Offline.
            if (currentState == null) {
                types.Add(CarCurrentStateFiltrationType.NoData);
                types.Add(CarCurrentStateFiltrationType.NoCoordinates);
                return types;
            }
            // The tags are not exclusive: a moving car without coordinates that was seen within
            // the time limit yields Moving, NoCoordinates and Online, in that order.
            if (currentState.EventType == EventType.Moving) {
                types.Add(CarCurrentStateFiltrationType.Moving);
            }
            if (!currentState.Coordinates.HasValue) {
                types.Add(CarCurrentStateFiltrationType.NoCoordinates);
            }
            // Every non-null state gets exactly one of Online or Offline; the limit is
            // CarLostConnetionTime taken as seconds.
            if (currentState.Online(TimeSpan.FromSeconds(ConfigurationManager.CarLostConnetionTime))) {
                types.Add(CarCurrentStateFiltrationType.Online);
            }
            else {
                types.Add(CarCurrentStateFiltrationType.Offline);
            }
            if (currentState.EventType == EventType.Parking) {
                types.Add(CarCurrentStateFiltrationType.Parking);
            }
            return types;
        }
    }
}
