// Stand-in for the phone's key-value storage: one JSON file of string values per store.
using System.Text.Json;

namespace PhoneHost;

public class JsonStore
{
    private readonly string _file;
    private readonly Dictionary<string, string> _values;

    public JsonStore(string file)
    {
        _file = file;
        _values = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new()
            : new();
    }

    public bool TryGet(string key, out string value)
    {
        lock (_values) return _values.TryGetValue(key, out value);
    }

    public void Set(string key, string value) => Change(v => v[key] = value);

    public bool Remove(string key)
    {
        var removed = false;
        Change(v => removed = v.Remove(key));
        return removed;
    }

    public void Clear() => Change(v => v.Clear());

    private void Change(Action<Dictionary<string, string>> change)
    {
        lock (_values)
        {
            change(_values);
            File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }
    }
}
