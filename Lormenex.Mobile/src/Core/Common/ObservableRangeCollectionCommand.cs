/*
 * Extends the binding collection with per-property command caching. A command property calls a
 * Make method, which returns the command cached under the caller's member name or creates, caches
 * and returns a new one. The action and options from the first call for a name therefore decide
 * that name's command, and later calls only read the cache.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using SyroNex.VirtualizeListView;

namespace Lormenex.Mobile.Core.Common;

public class ObservableRangeCollectionCommand<T> : ObservableRangeCollectionBinding<T>
{
    protected object _locker = new object();

    private readonly ConcurrentDictionary<string, ICommand> _cachedCommands =
        new ConcurrentDictionary<string, ICommand>();


    public ObservableRangeCollectionCommand(IEnumerable<T> collection) : base(collection) { }

    /// <summary>
    /// Wraps a parameterless action in an AsyncRelayCommand typed on the collection's item type T.
    /// The parameter passed when the command runs is discarded.
    /// </summary>
    protected ICommand MakeAsyncCommand(Func<Task> commandAction,
        AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None,
        [CallerMemberName] string propertyName = null)
    {
        return GetCommand(propertyName) ?? SaveCommand(
            new AsyncRelayCommand<T>(
                (T value) => commandAction(),
                options), propertyName);
    }

    /// <summary>
    /// Passes the execution parameter, typed as T0, straight to the action.
    /// </summary>
    protected ICommand MakeAsyncCommand<T0>(Func<T0, Task> commandAction,
        AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None,
        [CallerMemberName] string propertyName = null)
    {
        return GetCommand(propertyName) ?? SaveCommand(
            new AsyncRelayCommand<T0>(
                (T0 value) => commandAction(value),
                options), propertyName);
    }

    protected ICommand MakeCommand(Action<object> commandAction, [CallerMemberName] string propertyName = null)
    {
        return GetCommand(propertyName) ?? SaveCommand(
            new Command(commandAction), propertyName);
    }

    protected ICommand MakeCommand<T0>(Action<T0> commandAction, [CallerMemberName] string propertyName = null)
    {
        return GetCommand(propertyName) ?? SaveCommand(
            new Command<T0>(commandAction), propertyName);
    }


    /// <summary>
    /// Adds the command only if the name is not yet cached. It returns the command it was given,
    /// which matches the cached one unless another was stored first.
    /// </summary>
    private ICommand SaveCommand(ICommand command, string propertyName)
    {
        if (string.IsNullOrEmpty(propertyName)) throw new ArgumentNullException(nameof(propertyName));
        if (!_cachedCommands.ContainsKey(propertyName)) _cachedCommands.TryAdd(propertyName, command);
        return command;
    }

    /// <summary>
    /// Both helpers throw ArgumentNullException for a null or empty name. Because the name comes
    /// from CallerMemberName, this happens only when a caller passes such a name explicitly.
    /// </summary>
    private ICommand GetCommand(string propertyName)
    {
        if (string.IsNullOrEmpty(propertyName)) throw new ArgumentNullException(nameof(propertyName));
        if (_cachedCommands.TryGetValue(propertyName, out ICommand command)) return command;
        return null;
    }
}
