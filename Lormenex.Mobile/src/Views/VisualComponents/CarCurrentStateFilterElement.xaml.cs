/*
 * Renders a row of car-state filter buttons and reports which state the user picked. The
 * constructor builds one CarCurrentStateFilterValue per state. It keeps these in a type-keyed
 * lookup and in an observable collection that feeds the bindable layout, so both hold the same
 * objects. A tap selects exactly one button, writes the selected type into
 * CarCurrentStateFiltrationTypes and passes that list to SelectFilterTypeCommand. Assigning a new
 * CarCurrentStateFiltrationTypeCount dictionary pushes per-state counts onto the matching buttons.
 */
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Lormenex.Mobile.Views.VisualComponents;

public partial class CarCurrentStateFilterElement
{
    #region Inner Classes
    /// <summary>
    /// Item model for one filter button. Count and the two colors go through the base Get/Set
    /// helpers, while Type, Label and Image are plain auto-properties set in the object
    /// initializers below.
    /// </summary>
    class CarCurrentStateFilterValue : BindableCommand
    {
        #region Property
        bool _selected;
        /// <summary>
        /// Selection state lives in a plain field. What changes on screen is ButtonColor, which
        /// this setter switches between the solid and transparent WhiteSmoke entries of
        /// ColorConstants.
        /// </summary>
        public bool IsChecked
        {
            get => _selected;
            set
            {
                _selected = value;

                if (_selected)
                {
                    ButtonColor = ColorConstants.Instance["WhiteSmoke"];
                }
                else
                {
                    ButtonColor = ColorConstants.Instance["TransparentWhiteSmoke"];
                }
            }
        }

        public CarCurrentStateFiltrationType Type { get; set; }

        public string Label { get; set; }

        public int Count
        {
            get => Get(default(int));
            set => Set(value);
        }

        public string Image { get; set; }

        public Color TypeColor
        {
            get => Get(default(Color));
            set => Set(value);
        }

        public Color ButtonColor
        {
            get => Get(default(Color));
            set => Set(value);
        }

        /// <summary>
        /// True when the button has no image, so Online, Offline and NoData show their TypeColor
        /// swatch while the other states show an icon. It is derived from Image on each read and
        /// raises no change notification of its own.
        /// </summary>
        public bool ColorVisible => string.IsNullOrWhiteSpace(Image);
        #endregion
    }
    #endregion

    #region Property
    public static readonly BindableProperty CarCurrentStateFiltrationTypesProperty = BindableProperty.Create(nameof(CarCurrentStateFiltrationTypes),
        typeof(List<CarCurrentStateFiltrationType>), typeof(CarCurrentStateFilterElement), null, BindingMode.TwoWay);
    public static readonly BindableProperty CarCurrentStateFiltrationValuesProperty = BindableProperty.Create(nameof(CarCurrentStateFiltrationValues),
        typeof(ObservableCollection<CarCurrentStateFilterValue>), typeof(CarCurrentStateFilterElement), null, BindingMode.TwoWay);
    public static readonly BindableProperty SelectFilterTypeCommandProperty = BindableProperty.Create(nameof(SelectFilterTypeCommand),
        typeof(ICommand), typeof(CarCurrentStateFilterElement), null, BindingMode.TwoWay);

    /// <summary>
    /// Only assigning a different dictionary fires the callback. Changing entries of the current
    /// instance in place does not update the buttons.
    /// </summary>
    public static readonly BindableProperty CarCurrentStateFiltrationTypeCountProperty =
           BindableProperty.Create(nameof(CarCurrentStateFiltrationTypeCount), typeof(Dictionary<CarCurrentStateFiltrationType, int>), typeof(CarCurrentStateFilterElement), null, BindingMode.TwoWay, propertyChanged: CarCurrentStateFiltrationTypeCountChanged);

    /// <summary>
    /// Maps each state to its button model. It holds the same instances as
    /// CarCurrentStateFiltrationValues, so a Count or IsChecked change made through this lookup
    /// shows in the layout.
    /// </summary>
    private Dictionary<CarCurrentStateFiltrationType, CarCurrentStateFilterValue> _filtrationElementsByType;
    ObservableCollection<CarCurrentStateFilterValue> CarCurrentStateFiltrationValues
    {
        get => (ObservableCollection<CarCurrentStateFilterValue>)GetValue(CarCurrentStateFiltrationValuesProperty);
        set => SetValue(CarCurrentStateFiltrationValuesProperty, value);
    }

    /// <summary>
    /// The tap handler writes the selected type here. TwoWay mode lets a bound view model receive
    /// it.
    /// </summary>
    public List<CarCurrentStateFiltrationType> CarCurrentStateFiltrationTypes
    {
        get => (List<CarCurrentStateFiltrationType>)GetValue(CarCurrentStateFiltrationTypesProperty);
        set => SetValue(CarCurrentStateFiltrationTypesProperty, value);
    }

    public Dictionary<CarCurrentStateFiltrationType, int> CarCurrentStateFiltrationTypeCount
    {
        get => (Dictionary<CarCurrentStateFiltrationType, int>)GetValue(CarCurrentStateFiltrationTypeCountProperty);
        set => SetValue(CarCurrentStateFiltrationTypeCountProperty, value);
    }

    public ICommand SelectFilterTypeCommand
    {
        get => (ICommand)GetValue(SelectFilterTypeCommandProperty);
        set => SetValue(SelectFilterTypeCommandProperty, value);
    }
    #endregion

    #region Logic
    public CarCurrentStateFilterElement()
    {
        InitializeComponent();

        _filtrationElementsByType = new Dictionary<CarCurrentStateFiltrationType, CarCurrentStateFilterValue>();

        // Seeds zero counts for all seven states. This runs before SetFilterElements, so the
        // change callback finds an empty lookup and updates nothing. The buttons start at zero
        // from their own initializers instead.
        CarCurrentStateFiltrationTypeCount = new()
        {
            {  CarCurrentStateFiltrationType.None, 0 },
            {  CarCurrentStateFiltrationType.NoData, 0 },
            {  CarCurrentStateFiltrationType.Online, 0 },
            {  CarCurrentStateFiltrationType.Offline, 0 },
            {  CarCurrentStateFiltrationType.NoCoordinates, 0 },
            {  CarCurrentStateFiltrationType.Moving, 0 },
            {  CarCurrentStateFiltrationType.Parking, 0 },
        };

        SetFilterElements();
    }

    /// <summary>
    /// Builds the seven buttons, and the order of the collection Add calls is the order shown on
    /// screen. The list starts with the all-cars entry (None), the only one preselected.
    /// Dictionary.Add throws on a repeated key, so this must run once, on an empty lookup.
    /// </summary>
    void SetFilterElements()
    {
        CarCurrentStateFiltrationValues = new();

        _filtrationElementsByType.Add(CarCurrentStateFiltrationType.None, new CarCurrentStateFilterValue
        {
            Type = CarCurrentStateFiltrationType.None,
            Count = 0,
            Image = ImageConstants.FILTER_ALL_CARS,
            Label = Localization.AppResources.filter_all_cars,
            TypeColor = ColorConstants.Instance["Transparent"],
            ButtonColor = ColorConstants.Instance["TransparentWhiteSmoke"],
            IsChecked = true,
        });
        CarCurrentStateFiltrationValues.Add(_filtrationElementsByType[CarCurrentStateFiltrationType.None]);

        _filtrationElementsByType.Add(CarCurrentStateFiltrationType.Online, new CarCurrentStateFilterValue
        {
            Type = CarCurrentStateFiltrationType.Online,
            Count = 0,
            Image = string.Empty,
            Label = Localization.AppResources.filter_online,
            TypeColor = ColorConstants.Instance["FilterOnlineColor"],
            ButtonColor = ColorConstants.Instance["TransparentWhiteSmoke"],
        });
        CarCurrentStateFiltrationValues.Add(_filtrationElementsByType[CarCurrentStateFiltrationType.Online]);

        _filtrationElementsByType.Add(CarCurrentStateFiltrationType.Offline, new CarCurrentStateFilterValue
        {
            Type = CarCurrentStateFiltrationType.Offline,
            Count = 0,
            Image = string.Empty,
            Label = Localization.AppResources.filter_offline,
            TypeColor = ColorConstants.Instance["FilterOfflineColor"],
            ButtonColor = ColorConstants.Instance["TransparentWhiteSmoke"],
        });
        CarCurrentStateFiltrationValues.Add(_filtrationElementsByType[CarCurrentStateFiltrationType.Offline]);

        _filtrationElementsByType.Add(CarCurrentStateFiltrationType.NoData, new CarCurrentStateFilterValue
        {
            Type = CarCurrentStateFiltrationType.NoData,
            Count = 0,
            Image = string.Empty,
            Label = Localization.AppResources.filter_no_data,
            TypeColor = ColorConstants.Instance["FilterNoDataColor"],
            ButtonColor = ColorConstants.Instance["TransparentWhiteSmoke"],
        });
        CarCurrentStateFiltrationValues.Add(_filtrationElementsByType[CarCurrentStateFiltrationType.NoData]);

        _filtrationElementsByType.Add(CarCurrentStateFiltrationType.NoCoordinates, new CarCurrentStateFilterValue
        {
            Type = CarCurrentStateFiltrationType.NoCoordinates,
            Count = 0,
            Image = ImageConstants.FILTER_NO_COORDINATES,
            Label = Localization.AppResources.filter_no_coordinates,
            TypeColor = ColorConstants.Instance["Transparent"],
            ButtonColor = ColorConstants.Instance["TransparentWhiteSmoke"],
        });
        CarCurrentStateFiltrationValues.Add(_filtrationElementsByType[CarCurrentStateFiltrationType.NoCoordinates]);

        _filtrationElementsByType.Add(CarCurrentStateFiltrationType.Moving, new CarCurrentStateFilterValue
        {
            Type = CarCurrentStateFiltrationType.Moving,
            Count = 0,
            Image = ImageConstants.FILTER_MOVING,
            Label = Localization.AppResources.filter_moving,
            TypeColor = ColorConstants.Instance["Transparent"],
            ButtonColor = ColorConstants.Instance["TransparentWhiteSmoke"],
        });
        CarCurrentStateFiltrationValues.Add(_filtrationElementsByType[CarCurrentStateFiltrationType.Moving]);

        _filtrationElementsByType.Add(CarCurrentStateFiltrationType.Parking, new CarCurrentStateFilterValue
        {
            Type = CarCurrentStateFiltrationType.Parking,
            Count = 0,
            Image = ImageConstants.FILTER_PARKING,
            Label = Localization.AppResources.filter_parking,
            TypeColor = ColorConstants.Instance["Transparent"],
            ButtonColor = ColorConstants.Instance["TransparentWhiteSmoke"],
        });
        CarCurrentStateFiltrationValues.Add(_filtrationElementsByType[CarCurrentStateFiltrationType.Parking]);

        // Binds the generated buttons to the slFilterValues layout declared in the XAML part of
        // this class.
        BindableLayout.SetItemsSource(slFilterValues, CarCurrentStateFiltrationValues);

        CarCurrentStateFiltrationValues = CarCurrentStateFiltrationValues;
    }
    #endregion

    #region Logic
    /// <summary>
    /// Handles a tap on a button. It expects the sender to be a HorizontalStackLayout whose
    /// BindingContext is one of the filter values; any other sender makes path null.
    /// </summary>
    void LormenexFrameClick(System.Object sender, TappedEventArgs e)
    {
        var path = (sender as HorizontalStackLayout).BindingContext as CarCurrentStateFilterValue;

        // Clearing every button first and then flipping the tapped one always leaves it checked.
        // Exactly one state ends up selected, and tapping the current selection keeps it selected.
        // Example: with None selected, tapping Moving unchecks None, checks Moving and yields
        // [Moving].
        _filtrationElementsByType.ForEach(val => val.Value.IsChecked = false);
        path.IsChecked = !path.IsChecked;

        // Collects the checked types from the lookup. Given the step above, this list holds only
        // the tapped type.
        CarCurrentStateFiltrationTypes = _filtrationElementsByType.Where(val => val.Value.IsChecked).Select(val => val.Value.Type).ToList();

        RaiseCommand(SelectFilterTypeCommand, CarCurrentStateFiltrationTypes);
    }
    #endregion

    #region EventHandler
    /// <summary>
    /// Copies counts onto the buttons by key. Keys without a button are skipped, and states missing
    /// from the new dictionary keep their previous count. For example, {Online: 5, Moving: 2} sets
    /// those two counts and leaves Offline unchanged. A null dictionary is ignored.
    /// </summary>
    static void CarCurrentStateFiltrationTypeCountChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var view = (CarCurrentStateFilterElement)bindable;
        var typeCount = (Dictionary<CarCurrentStateFiltrationType, int>)newValue;

        if (view == null || typeCount == null)
            return;

        foreach (var item in typeCount)
        {
            if (view._filtrationElementsByType.ContainsKey(item.Key))
            {
                view._filtrationElementsByType[item.Key].Count = item.Value;
            }
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Executes the command only when one is bound and CanExecute accepts the parameter. Otherwise
    /// the selection and CarCurrentStateFiltrationTypes still change, but the command is not run.
    /// </summary>
    private void RaiseCommand(ICommand command, object parameter)
    {
        if (command != null && command.CanExecute(parameter))
        {
            command.Execute(parameter);
        }
    }
    #endregion
}
