/*
 * Code-behind for a PIN entry page that collects keyboard digits in a list kept in step with the
 * indicator control, and hands the full list to the indicator once enough are entered.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels.PinPad;
using Lormenex.Mobile.Views.BaseViews;
using Talriza.PinView;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Views.PinPad;

public partial class EnterPinView : BaseContentPageView
{
    #region private
    /// <summary>
    /// Digits accepted so far, in tap order.
    /// </summary>
    private List<int> _pin;
    #endregion

    #region public
    public EnterPinView()
    {
        InitializeComponent();
        _pin = new List<int>();
    }
    #endregion

    #region handlers
    private void PinKeyboardCurrentDigitTapped(object sender, int e)
    {
        // Stores the digit only when the indicator accepts another position, so extra taps are
        // dropped.
        if (indicator.Push())
        {
            _pin.Add(e);
        }
        // With a PinValueCount of 4, the fourth accepted digit passes the whole list on.
        if (_pin.Count == indicator.PinValueCount)
        {
            indicator.RaisePinInput(_pin);
        }
    }

    private void PinKeyboardBackButtonTapped(object sender, EventArgs e)
    {
        // Removes a digit only when the indicator gave one up, so an empty list is never touched.
        if (indicator.Pop())
        {
            _pin.RemoveAt(_pin.Count - 1);
        }
    }

    private async void indicator_PinNegativeEvent(object sender, EventArgs e)
    {
        // Keeps the rejected entry visible for 500 ms before both are reset.
        await Task.Delay(500);
        indicator.Clear();
        _pin.Clear();
    }

    private void indicator_PinPositiveEvent(object sender, EventArgs e)
    {
    }
    #endregion
}
