/*
 * Caches commands by the calling member's name, so each command property hands back one instance
 * for the object's lifetime. Each Make method looks the name up with GetCommand first and only
 * builds and stores a command through SaveCommand when nothing is cached. Because ??
 * short-circuits, the delegate passed on later calls is never wrapped. The name comes from
 * CallerMemberName, so a call made inside a property getter is keyed on that property.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects
{
    public abstract class BindableCommand : Bindable
    {
        protected object _locker = new();
        private readonly ConcurrentDictionary<string, ICommand> _cachedCommands = new();
        /// <summary>
        /// Wraps the Func in an AsyncRelayCommand with the given options passed through, and drops
        /// any execute parameter.
        /// </summary>
        protected ICommand MakeAsyncCommand(Func<Task> commandAction,
            AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None, [CallerMemberName] string? propertyName = null) =>
            GetCommand(propertyName) ?? SaveCommand(new AsyncRelayCommand(() => commandAction(), options), propertyName);

        protected ICommand MakeAsyncCommand<T>(Func<T?, Task> commandAction, AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None, [CallerMemberName] string? propertyName = null)
            => GetCommand(propertyName) ?? SaveCommand(new AsyncRelayCommand<T>(value => commandAction(value), options), propertyName);
        protected ICommand MakeCommand(Action<object?> commandAction, [CallerMemberName] string? propertyName = null)
            => GetCommand(propertyName) ?? SaveCommand(new Microsoft.Maui.Controls.Command(commandAction), propertyName);
        /// <summary>
        /// Uses the generic MAUI Command, whose delegate receives the execute parameter as T.
        /// </summary>
        protected ICommand MakeCommand<T>(Action<T?>? commandAction, [CallerMemberName] string? propertyName = null)
            => GetCommand(propertyName) ?? SaveCommand(new Microsoft.Maui.Controls.Command<T>(commandAction), propertyName);
        private ICommand SaveCommand(ICommand command, string? propertyName)
        {
            // A null name and an empty name both throw, so callers must be named members or pass a
            // non-empty name.
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException(nameof(propertyName));

            // When the name is already cached, the new command is returned to the caller without
            // being stored.
            if (!_cachedCommands.ContainsKey(propertyName))
            {
                _cachedCommands.TryAdd(propertyName, command);
            }

            return command;
        }

        /// <summary>
        /// Returns the command from cache by the specified property name (if any), or <see langword="null"/>.
        /// </summary>
        /// <param name="propertyName">The name of the property to check.</param>
        /// <returns>The cached command for <paramref name="propertyName"/>, if present, or <see langword="null"/>.</returns>
        private ICommand? GetCommand(string? propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException(nameof(propertyName));

            if (!_cachedCommands.TryGetValue(propertyName, out var command))
            {
                return null;
            }
            
            return command;
        }
    }

}
