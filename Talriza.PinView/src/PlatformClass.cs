/*
 * Gives sizes as fractions of the main display's width in device-independent units, found by
 * dividing the pixel width by the density; PinKeyboard sizes its buttons with the 20% value.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace Talriza.PinView;
public static class ScreenSizeValues
{
    public static double ScreenWidthPercent20 => 0.2 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density);
    public static double ScreenWidthPercent10 => 0.1 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density);
    public static double ScreenWidthPercent8 => 0.08 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density);
}

public class PlatformClass1
{
}
