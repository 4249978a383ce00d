namespace Lormenex.Mobile.DataSourceRefitInternalGenerated
{
    /// <summary>
    /// The mark that Refit.Implementation.g.cs puts on its classes so that a trimming linker keeps
    /// them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class PreserveAttribute : Attribute
    {
    }
}
