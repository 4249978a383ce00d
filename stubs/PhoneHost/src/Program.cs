// Stand-in for the phone that loads the app: for now it only installs the platform supply.
namespace PhoneHost;

public static class Program
{
    public static void Main()
    {
        Platform.Install();
        Console.WriteLine($"phone: data in {Platform.DataFolder}");
    }
}
