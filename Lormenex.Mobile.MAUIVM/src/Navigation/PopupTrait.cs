/*
 * Empty marker derived from Trait; ITrait<PopupTrait> is the receiver type of the OpenPopup
 * extension methods in DialogTraits.
 */
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;
using Lormenex.Mobile.MAUIVM.Core.Tools;
using SyroNex.Popups;

namespace Lormenex.Mobile.MAUIVM.Navigation
{
    public class PopupTrait : Trait
    {
        public PopupTrait() { }
    }
}
