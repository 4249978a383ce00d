namespace Lormenex.Mobile;

public static class EnumerableExtentions
{
    /// <summary>
    /// Runs the action on each item in order; dictionaries and their key lists have no ForEach of
    /// their own.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (var item in items)
        {
            action(item);
        }
    }
}
