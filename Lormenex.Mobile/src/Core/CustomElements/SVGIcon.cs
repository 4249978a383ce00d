/*
 * Draws an SVG image, taken from a file path or an embedded resource named by ResourceId, scaled
 * to fit and centred on a Skia canvas view, and reports taps. Changing ResourceId invalidates the
 * canvas, and each repaint opens and parses the SVG again. A tap raises Click and then runs
 * IconClickCommand with IconClickCommandParameter if the command allows it. TranslateX and
 * TranslateY shift the picture after scaling.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using Svg.Skia;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Lormenex.Mobile.Core.CustomElements;

public class SVGIcon : ContentView
{
    private readonly SKCanvasView _canvasView = new SKCanvasView();

    /// <summary>
    /// Only ResourceId has a change callback. New TranslateX or TranslateY values show up only on
    /// the next repaint from another cause.
    /// </summary>
    public static readonly BindableProperty ResourceIdProperty =
        BindableProperty.Create(propertyName: "ResourceId", returnType: typeof(string), declaringType: typeof(SVGIcon), defaultValue: default(string), defaultBindingMode: BindingMode.OneWay, propertyChanged: RedrawCanvas);
    public static readonly BindableProperty IconClickCommandParameterProperty = BindableProperty.Create(nameof(IconClickCommandParameter), typeof(object), typeof(SVGIcon), propertyChanged: SetClickCommandParameter);
    public static readonly BindableProperty TranslateXProperty = BindableProperty.Create(nameof(TranslateX), typeof(int), typeof(SVGIcon), defaultValue: default(int), defaultBindingMode: BindingMode.OneWay);
    public static readonly BindableProperty TranslateYProperty = BindableProperty.Create(nameof(TranslateY), typeof(int), typeof(SVGIcon), defaultValue: default(int), defaultBindingMode: BindingMode.OneWay);
    public static readonly BindableProperty IconClickCommandProperty = BindableProperty.Create(nameof(IconClickCommand), typeof(ICommand), typeof(SVGIcon), defaultValue: default(ICommand), defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Raised on every tap, whether or not a command is bound.
    /// </summary>
    public event EventHandler<EventArgs>? Click;

    public string ResourceId
    {
        get { return (string)GetValue(ResourceIdProperty); }
        set { SetValue(ResourceIdProperty, value); }
    }
    public int TranslateX
    {
        get { return (int)GetValue(TranslateXProperty); }
        set { SetValue(TranslateXProperty, value); }
    }
    public int TranslateY
    {
        get { return (int)GetValue(TranslateYProperty); }
        set { SetValue(TranslateYProperty, value); }
    }

    public SVGIcon()
    {
        Padding = new Thickness(0);
        BackgroundColor = Colors.Transparent;
        Content = _canvasView;
        _canvasView.PaintSurface += CanvasViewOnPaintSurface;
        var tapGesture = new TapGestureRecognizer();
        tapGesture.Tapped += Tap_Tapped;
        GestureRecognizers.Add(tapGesture);
    }
    public object IconClickCommandParameter
    {
        get => GetValue(IconClickCommandParameterProperty);
        set => SetValue(IconClickCommandParameterProperty, value);
    }
    public ICommand IconClickCommand
    {
        get => (ICommand)GetValue(IconClickCommandProperty);
        set => SetValue(IconClickCommandProperty, value);
    }

    private void Tap_Tapped(object sender, EventArgs e)
    {
        OnClick();
    }

    #region PrivateMethods

    private static void RedrawCanvas(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as SVGIcon)?._canvasView.InvalidateSurface();
    }
    private static void SetClickCommandParameter(BindableObject bindable, object oldValue, object newValue)
    {
        var sVGIcon = bindable as SVGIcon;
        if (sVGIcon != null)
        {
            sVGIcon.IconClickCommandParameter = newValue;
        }
    }
    
    /// <summary>
    /// The surface is cleared before anything else, so an empty ResourceId or a failed load leaves
    /// a blank icon.
    /// </summary>
    private void CanvasViewOnPaintSurface(object sender, SKPaintSurfaceEventArgs args)
    {
        var canvas = args.Surface.Canvas;

        canvas.Clear();
        if (String.IsNullOrEmpty(ResourceId)) return;
        try
        {
            Stream stream;
            // A readable file path takes priority. Otherwise the name is looked up as a manifest
            // resource in the assembly that declares the control's runtime type.
            if (File.Exists(ResourceId))
            {
                stream = new FileStream(ResourceId, FileMode.Open, FileAccess.Read);
            }
            else
            {
                stream = GetType().Assembly.GetManifestResourceStream(ResourceId);
            }
            var svg = new SKSvg();
            svg.Load(stream);
            var newImageInfo = args.Info;
            // The steps are applied in order: move the origin to the canvas centre, scale, then
            // move the picture's centre onto that origin. For example, a 100x50 pixel canvas and a
            // 20x20 view box give ratios 5 and 2.5, and the smaller one, 2.5, draws a 50x50
            // picture centred on the canvas.
            canvas.Translate(newImageInfo.Width / 2f, newImageInfo.Height / 2f);

            var viewBox = svg.Picture.CullRect;
            // Dividing an integer pixel size by the float view box size yields a float ratio.
            float xRatio = newImageInfo.Width / viewBox.Width;
            float yRatio = newImageInfo.Height / viewBox.Height;
            var ratio = Math.Min(xRatio, yRatio);
            canvas.Scale(ratio);
            canvas.Translate(-viewBox.MidX, -viewBox.MidY);
            // This shift comes after Scale, so it is in picture units and is multiplied by the
            // ratio: TranslateX = 4 at ratio 2.5 moves the image 10 pixels.
            canvas.Translate(TranslateX, TranslateY);
            canvas.DrawPicture(svg.Picture);
            stream.Close();
            stream.Dispose();
            stream = null;
        }
        catch(Exception exception)
        {
            System.Console.WriteLine(exception.Message);

        }
    }
    
    
    #region Events&EventHandler
    /// <summary>
    /// Click subscribers run before the command.
    /// </summary>
    private void OnClick()
    {
        Click?.Invoke(this, EventArgs.Empty);
        RaiseCommand(IconClickCommand, IconClickCommandParameter);
    }
    #endregion

    /// <summary>
    /// A null command, or one whose CanExecute returns false, is skipped silently.
    /// </summary>
    private void RaiseCommand(ICommand command, object parameter)
    {
        if (command != null && command.CanExecute(parameter))
        {
            command.Execute(parameter);
        }
    }
  
    #endregion
}
