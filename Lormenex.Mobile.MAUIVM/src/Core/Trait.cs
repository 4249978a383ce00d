/*
 * Abstract base for the trait marker classes; its protected constructor lets only derived classes
 * create instances.
 */
using Lormenex.Mobile.MAUIVM.Core.Interfaces;

namespace Lormenex.Mobile.MAUIVM.Core
{
    public abstract class Trait
    {
        protected Trait() { }
    }
}
