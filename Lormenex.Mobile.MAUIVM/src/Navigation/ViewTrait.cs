/*
 * Empty marker class derived from Trait, adding no state or behaviour of its own.
 */
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;

namespace Lormenex.Mobile.MAUIVM.Navigation
{
    public class ViewTrait : Trait 
    {
        public ViewTrait() { }
    }
}
