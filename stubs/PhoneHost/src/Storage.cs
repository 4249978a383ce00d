// Stand-in for the phone's preferences, secure storage and app folders, kept in the data folder.
using System.Collections.Concurrent;
using System.Globalization;

namespace PhoneHost;

public class FolderPreferences : IPreferences
{
    private readonly string _folder;
    private readonly ConcurrentDictionary<string, JsonStore> _stores = new();

    public FolderPreferences(string folder) => _folder = folder;

    /// <summary>
    /// One file per shared name; no name gives the app's own file.
    /// </summary>
    private JsonStore Store(string sharedName) => _stores.GetOrAdd(sharedName ?? "",
        name => new JsonStore(Path.Combine(_folder, name.Length == 0 ? "preferences.json" : $"preferences.{name}.json")));

    public bool ContainsKey(string key, string sharedName = null) => Store(sharedName).TryGet(key, out _);

    public void Remove(string key, string sharedName = null) => Store(sharedName).Remove(key);

    public void Clear(string sharedName = null) => Store(sharedName).Clear();

    /// <summary>
    /// Setting null removes the key. Dates keep their kind, as the platform stores do.
    /// </summary>
    public void Set<T>(string key, T value, string sharedName = null)
    {
        if (value is null)
        {
            Remove(key, sharedName);
            return;
        }
        Store(sharedName).Set(key, value switch
        {
            DateTime date => date.ToBinary().ToString(CultureInfo.InvariantCulture),
            DateTimeOffset offset => offset.ToString("O", CultureInfo.InvariantCulture),
            _ => Convert.ToString(value, CultureInfo.InvariantCulture)
        });
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        if (!Store(sharedName).TryGet(key, out var text))
            return defaultValue;
        object value = typeof(T) == typeof(DateTime) ? DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture))
            : typeof(T) == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
            : Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        return (T)value;
    }
}

public class FolderSecureStorage : ISecureStorage
{
    private readonly JsonStore _store;

    /// <summary>
    /// Values are kept as plain text in a JSON file in the data folder, unlike MAUI's
    /// SecureStorage, which keeps them encrypted in the platform's keychain or keystore.
    /// </summary>
    public FolderSecureStorage(string folder) => _store = new JsonStore(Path.Combine(folder, "secure-storage.json"));

    public Task<string> GetAsync(string key) => Task.FromResult(_store.TryGet(key, out var value) ? value : null);

    public Task SetAsync(string key, string value)
    {
        _store.Set(key, value);
        return Task.CompletedTask;
    }

    public bool Remove(string key) => _store.Remove(key);

    public void RemoveAll() => _store.Clear();
}

public class FolderFileSystem : IFileSystem
{
    public FolderFileSystem(string folder)
    {
        AppDataDirectory = Directory.CreateDirectory(Path.Combine(folder, "AppData")).FullName;
        CacheDirectory = Directory.CreateDirectory(Path.Combine(folder, "Cache")).FullName;
    }

    public string AppDataDirectory { get; }
    public string CacheDirectory { get; }

    /// <summary>
    /// The app package's files are the files beside the program.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) =>
        Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

    public Task<bool> AppPackageFileExistsAsync(string filename) =>
        Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}
