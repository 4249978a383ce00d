// Stand-in for the Realm package: objects kept by primary key, written to one JSON file per configuration.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Realms;

public class RealmObject
{
}

[AttributeUsage(AttributeTargets.Property)]
public class PrimaryKeyAttribute : Attribute
{
}

public class RealmConfiguration
{
    /// <summary>A relative path lands in the app's data folder.</summary>
    public RealmConfiguration(string optionalPath)
    {
        DatabasePath = Path.Combine(FileSystem.AppDataDirectory, optionalPath);
    }

    public string DatabasePath { get; }
}

public class Transaction : IDisposable
{
    private readonly Realm _realm;

    internal Transaction(Realm realm) => _realm = realm;

    public void Commit() => _realm.Save();

    public void Dispose()
    {
    }
}

/// <summary>
/// Every instance of one file shares the same live objects, so a change made to an object read from
/// one instance is seen by all and is written to the file on Commit.
/// </summary>
public class Realm : IDisposable
{
    private static readonly Dictionary<string, Realm> Opened = new();

    private readonly string _path;
    private readonly Dictionary<Type, Dictionary<object, RealmObject>> _objects = new();
    private Dictionary<string, JObject> _stored = new();

    private Realm(string path)
    {
        _path = path;
        if (File.Exists(path))
        {
            _stored = JsonConvert.DeserializeObject<Dictionary<string, JObject>>(File.ReadAllText(path));
        }
    }

    public static Realm GetInstance(RealmConfiguration config)
    {
        lock (Opened)
        {
            if (!Opened.TryGetValue(config.DatabasePath, out var realm))
            {
                realm = new Realm(config.DatabasePath);
                Opened[config.DatabasePath] = realm;
            }
            return realm;
        }
    }

    public static bool DeleteRealm(RealmConfiguration config)
    {
        lock (Opened)
        {
            Opened.Remove(config.DatabasePath);
        }
        File.Delete(config.DatabasePath);
        return true;
    }

    public IQueryable<T> All<T>() where T : RealmObject
    {
        lock (_objects)
        {
            return Table(typeof(T)).Values.Cast<T>().ToList().AsQueryable();
        }
    }

    public void Add<T>(T obj) where T : RealmObject
    {
        lock (_objects)
        {
            Table(typeof(T))[Key(obj)] = obj;
        }
    }

    public void Remove(RealmObject obj)
    {
        lock (_objects)
        {
            Table(obj.GetType()).Remove(Key(obj));
        }
    }

    public Transaction BeginWrite() => new Transaction(this);

    /// <summary>An instance holds nothing of its own to release: all instances of a file share its objects.</summary>
    public void Dispose()
    {
    }

    public Task WriteAsync(Action action)
    {
        action();
        Save();
        return Task.CompletedTask;
    }

    internal void Save()
    {
        lock (_objects)
        {
            foreach (var table in _objects)
            {
                _stored[table.Key.FullName] = JObject.FromObject(table.Value.Values.ToList().ToDictionary(o => Key(o).ToString()));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonConvert.SerializeObject(_stored));
        }
    }

    /// <summary>A type's objects are read from the file the first time the type is asked for.</summary>
    private Dictionary<object, RealmObject> Table(Type type)
    {
        if (!_objects.TryGetValue(type, out var table))
        {
            table = new Dictionary<object, RealmObject>();
            if (_stored.TryGetValue(type.FullName, out var json))
            {
                foreach (var property in json.Properties())
                {
                    var obj = (RealmObject)property.Value.ToObject(type);
                    table[Key(obj)] = obj;
                }
            }
            _objects[type] = table;
        }
        return table;
    }

    private static object Key(RealmObject obj) =>
        obj.GetType().GetProperties().First(p => p.IsDefined(typeof(PrimaryKeyAttribute))).GetValue(obj);
}
