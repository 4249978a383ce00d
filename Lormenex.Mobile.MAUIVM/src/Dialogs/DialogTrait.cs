/*
 * Empty marker derived from Trait; ITrait<DialogTrait> is the receiver type of the dialog
 * extension methods in DialogTraits.
 */
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;
using Lormenex.Mobile.MAUIVM.Core.Tools;

namespace Lormenex.Mobile.MAUIVM.Dialogs
{
    public class DialogTrait: Trait
    {
        public DialogTrait() { }
    }
}
