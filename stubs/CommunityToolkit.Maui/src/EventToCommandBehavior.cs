// Stand-in for CommunityToolkit.Maui's EventToCommandBehavior: runs a command when the named event of the view fires.
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;

namespace CommunityToolkit.Maui.Behaviors;

public class EventToCommandBehavior : Behavior<VisualElement>
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

    private VisualElement _view;
    private EventInfo _event;
    private Delegate _handler;

    /// <summary>
    /// EventName is a plain property read only in OnAttachedTo, so changing it after attaching has
    /// no effect. The toolkit's EventName is a bindable property, and changing it there moves the
    /// subscription to the new event.
    /// </summary>
    public string EventName { get; set; }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    /// <summary>
    /// Takes the view's binding context, so Command binds to the view's model, and subscribes to the
    /// event whatever its handler type.
    /// </summary>
    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        _view = bindable;
        BindingContext = bindable.BindingContext;
        bindable.BindingContextChanged += OnViewBindingContextChanged;

        _event = bindable.GetType().GetRuntimeEvent(EventName)
            ?? throw new ArgumentException($"{bindable.GetType().Name} has no event {EventName}");
        var parameters = _event.EventHandlerType.GetMethod("Invoke").GetParameters()
            .Select(p => Expression.Parameter(p.ParameterType)).ToArray();
        var call = Expression.Call(Expression.Constant(this),
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic),
            Expression.Convert(parameters[1], typeof(object)));
        _handler = Expression.Lambda(_event.EventHandlerType, call, parameters).Compile();
        _event.AddEventHandler(bindable, _handler);
    }

    protected override void OnDetachingFrom(VisualElement bindable)
    {
        _event.RemoveEventHandler(bindable, _handler);
        bindable.BindingContextChanged -= OnViewBindingContextChanged;
        _view = null;
        base.OnDetachingFrom(bindable);
    }

    private void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = _view.BindingContext;

    /// <summary>
    /// The bound CommandParameter goes to the command; without one, the event's arguments do.
    /// </summary>
    private void OnEvent(object eventArgs)
    {
        var parameter = CommandParameter ?? eventArgs;
        if (Command?.CanExecute(parameter) == true)
            Command.Execute(parameter);
    }
}
