namespace Lormenex.Mobile.MAUIVM.Core.Interfaces
{
    /// <summary>
    /// Marker: a class that implements ITrait of a trait type gets that trait's extension methods.
    /// </summary>
    public interface ITrait<T> where T : Trait
    {
    }
}
