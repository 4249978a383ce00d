/*
 * Gives an observable collection the same per-member command cache as the bindable base. Commands
 * are looked up by the calling member's name and are built and stored only on the first request.
 * Each Make method pairs GetCommand with SaveCommand through ??, so a cached instance comes back
 * unchanged and the new delegate is ignored. The constructor passes the collection straight to the
 * base class.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects
{
    public class ObservableCollectionCommand<T> : ObservableCollectionBinding<T>
    {
        protected object _locker = new();
        private readonly ConcurrentDictionary<string, ICommand> _cachedCommands = new();
        public ObservableCollectionCommand(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// The command takes no typed parameter, and the value passed at
        /// execution is ignored.
        /// </summary>
        protected ICommand MakeAsyncCommand(Func<Task> commandAction,
            AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None, [CallerMemberName] string? propertyName = null) =>
            GetCommand(propertyName) ?? SaveCommand(new AsyncRelayCommand(commandAction, options), propertyName);

        /// <summary>
        /// This T is the method's own type parameter, separate from the collection's item type, and
        /// it types the value handed to commandAction.
        /// </summary>
        protected ICommand MakeAsyncCommand<T>(Func<T?, Task> commandAction, AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None, [CallerMemberName] string? propertyName = null)
            => GetCommand(propertyName) ?? SaveCommand(new AsyncRelayCommand<T>(value => commandAction(value), options), propertyName);
        /// <summary>
        /// The untyped MAUI Command hands the raw execute parameter to the action.
        /// </summary>
        protected ICommand MakeCommand(Action<object?> commandAction, [CallerMemberName] string? propertyName = null)
            => GetCommand(propertyName) ?? SaveCommand(new Microsoft.Maui.Controls.Command(commandAction), propertyName);
        protected ICommand MakeCommand<T>(Action<T?>? commandAction, [CallerMemberName] string? propertyName = null)
            => GetCommand(propertyName) ?? SaveCommand(new Microsoft.Maui.Controls.Command<T>(commandAction), propertyName);
        private ICommand SaveCommand(ICommand command, string? propertyName)
        {
            // Null or empty names throw ArgumentNullException before the cache is touched.
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException(nameof(propertyName));

            // If the name is already taken, the given command is still returned, but the cached
            // one stays.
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

            // A miss returns null, which makes the caller's ?? build a new command.
            if (!_cachedCommands.TryGetValue(propertyName, out var command))
            {
                return null;
            }

            return command;
        }
    }

}
