// ReSharper disable MemberCanBeInternal, MemberCanBePrivate.Global, UnusedMember.Global, UnusedAutoPropertyAccessor.Global

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects;

/// <summary>
/// Indicates that the marked parameter, field, or property is allowed to be null.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.GenericParameter | AttributeTargets.Delegate | AttributeTargets.Class | AttributeTargets.Interface)]
public sealed class CanBeNullAttribute : Attribute
{
}

/// <summary>
/// Indicates that the marked parameter, field, or property is not allowed to be null.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.GenericParameter | AttributeTargets.Delegate | AttributeTargets.Class | AttributeTargets.Interface)]
public sealed class NotNullAttribute : Attribute
{
}

/// <summary>
/// Indicates that a method is an invocator for <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/> event
/// </summary>
/// <example>
/// <code>
/// public class ViewModelBase: INotifyPropertyChanged
/// {
///   public event PropertyChangedEventHandler PropertyChanged;
///   [NotifyPropertyChangedInvocator]
///   protected virtual void RaisePropertyChanged(string propertyName)
///   {
///     PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
///   }
/// }
/// </code>
/// </example>
[AttributeUsage(AttributeTargets.Method)]
public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
{
    /// <summary>
    /// Leaves ParameterName null.
    /// </summary>
    public NotifyPropertyChangedInvocatorAttribute() {}
    public NotifyPropertyChangedInvocatorAttribute([NotNull] string parameterName) => ParameterName = parameterName;
    /// <summary>
    /// Assigned only through the constructor.
    /// </summary>
    [CanBeNull] public string ParameterName { get; private set; }
}
