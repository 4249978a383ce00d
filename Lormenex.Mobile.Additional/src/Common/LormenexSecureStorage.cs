namespace Lormenex.Mobile.Additional.Common;

/// <summary>
/// Synchronous access to the platform's secure storage; a missing key reads as default(T).
/// </summary>
public static class LormenexSecureStorage
{
    public static T Get<T>(string key)
    {
        var value = SecureStorage.Default.GetAsync(key).GetAwaiter().GetResult();
        return value == null ? default : (T)Convert.ChangeType(value, typeof(T));
    }

    public static void Save(string key, string value) => SecureStorage.Default.SetAsync(key, value).GetAwaiter().GetResult();

    public static void Remove(string key) => SecureStorage.Default.Remove(key);
}
