/*
 * Holds a page number and a color for one pagination button, storing both through the Bindable
 * base's Get and Set.
 */
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Microsoft.Maui.Graphics;

namespace Lormenex.Mobile.Views.VisualComponents;

public class PaginationButton : Bindable
{
    public int PageNumber
    {
        get => Get<int>();
        set => Set(value);
    }
    public Color Color
    {
        get => Get<Color?>();
        set => Set(value);
    }
    public override bool Equals(object? obj)
    {
        if (obj is not PaginationButton item)
        {
            return false;
        }

        // Color is ignored here, so two buttons for page 3 in different colors count as equal and
        // share a hash.
        return PageNumber.Equals(item.PageNumber);
    }
    public override int GetHashCode()
    {
        return PageNumber.GetHashCode();
    }
}
