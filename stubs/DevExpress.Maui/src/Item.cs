// Stand-in for DevExpress.Maui.Controls' Item: a named entry of a drop-down list, equal to another of the same name.
namespace DevExpress.Maui.Controls;

public class Item
{
    public Item(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public override bool Equals(object obj) => obj is Item other && other.Name == Name;

    public override int GetHashCode() => Name?.GetHashCode() ?? 0;

    public override string ToString() => Name;
}
