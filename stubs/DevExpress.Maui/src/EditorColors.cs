// Stand-in for the DevExpress editors' colour properties: one bindable Color property per name, shared by TextEdit and ComboBoxEdit.
namespace DevExpress.Maui.Editors;

internal static class EditorColors
{
    public static BindableProperty Create<TOwner>(string name) =>
        BindableProperty.Create(name, typeof(Color), typeof(TOwner));
}
