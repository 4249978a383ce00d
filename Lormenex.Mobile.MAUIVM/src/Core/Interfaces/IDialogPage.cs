/*
 * Declares contracts for views that take navigation parameters, and for views with loaded and
 * active flags and a StartLoadData call.
 */
using System.Collections.Generic;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;

namespace Lormenex.Mobile.MAUIVM.Core.Interfaces
{
   public interface IContentNavigationParams
    {
        void SetNavigationParams(Dictionary<string, object>? navParams);
    }

   public interface ILazzyContentPageView
   {
       bool IsLoaded { get; }
       bool IsActive { get; set; }

       void StartLoadData();
   }
}
