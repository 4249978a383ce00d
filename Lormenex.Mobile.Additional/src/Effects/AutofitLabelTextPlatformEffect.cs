/*
 * Makes the Android text view behind a MAUI element shrink its text to fit, using a font-size
 * range read from AutofitLabelTextEffect attached properties. The size range is applied when the
 * effect attaches and again whenever either of those two properties changes on the element.
 */
using PlatformView = Android.Widget.TextView;
using AndroidX.Core.Widget;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using System.ComponentModel;

namespace Lormenex.Mobile.Additional.Effects
{
    public class AutofitLabelTextPlatformEffect : PlatformEffect
    {
        /// <summary>
        /// Uses Container when it is a TextView, otherwise Control, and is null when neither is
        /// one.
        /// </summary>
        PlatformView TextView => Container as PlatformView ?? Control as PlatformView;
        protected override void OnAttached()
        {
            SetSizeToFit();
        }

        protected override void OnDetached()
        { }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            // Other property changes are ignored, so only these two settings re-run the sizing.
            if (args.PropertyName == AutofitLabelTextEffect.MaxFontSizeProperty.PropertyName ||
                args.PropertyName == AutofitLabelTextEffect.MinScaleFactorProperty.PropertyName)
            {
                SetSizeToFit();
            }
        }

        void SetSizeToFit()
        {
            if (Element is null || TextView is null)
            {
                return;
            }

            var effectiveElement = Element;
            var maxFontSize = AutofitLabelTextEffect.GetMaxFontSize(effectiveElement);
            var minScaleFactor = AutofitLabelTextEffect.GetMinScaleFactor(effectiveElement);

            // The lower bound is minScaleFactor times maxFontSize, cut to an int. For example, 0.5
            // and 20 give a size from 10 to 20 dip in 1 dip steps.
            TextViewCompat.SetAutoSizeTextTypeUniformWithConfiguration(TextView, (int)(minScaleFactor * maxFontSize),
                                                                       (int)maxFontSize, 1,
                                                                       (int)Android.Util.ComplexUnitType.Dip);
        }
    }
}
