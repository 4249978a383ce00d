using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Views.BaseViews;
using Lormenex.Mobile.ViewModels.PinPad;

namespace Lormenex.Mobile.Views.PinPad;

public partial class CreatePinView : BaseContentPageView
{
    #region Поля
    /// <summary>
    /// Holds at most PinValueCount digits, in the order they were typed.
    /// </summary>
    private List<int> _firstLine;
    private List<int> _secondLine;
    #endregion



    #region Конструктор
    public CreatePinView()
    {
        InitializeComponent();

        //Создание списка хранения введенного PIN-кода
        _firstLine = new List<int>();

        //Создание списка хранения повторенного PIN-кода
        _secondLine = new List<int>();
    }
    #endregion



    #region Обработчики событий
    //Обработчик события - Введена цифра в поле для создания пин-кода
    private async void PinKeyboardCurrentDigitTapped(object sender, int e)
    {
        //Если PIN-код еще не до конца введен
        if (firstIndicator.Push())
        {
            //То добавляем введенную цифру в список PIN-кода
            _firstLine.Add(e);

            // Returning here stops a digit that fills the first indicator from also reaching the
            // second indicator or the comparison.
            return;
        }

        //Если PIN-код введен до конца и PIN-код для подтверждения еще не до конца введен
        if (secondIndicator.Push())
        {
            //Добавляем введенную цифру в список PIN-кода
            _secondLine.Add(e);

            //Если PIN-код для подтверждения еще не до конца введен
            if (_secondLine.Count < secondIndicator.PinValueCount)
                return;
        }

        //Сравниваем PIN-коды
        if (_secondLine.SequenceEqual(_firstLine))
        {
            //Если сравнение успешное, то отображаем, что все верно.
            await firstIndicator.SetPositive();
            await secondIndicator.SetPositive();

            //Вызывает событие, что PIN-код был успешно введен
            secondIndicator.RaisePinInput(_secondLine);

        }
        else
        {
            //Если сравнение не успешное, то отображаем ошибку
            await firstIndicator.SetNegative();
            await secondIndicator.SetNegative();
            resultPin.Text = "Пин-коды не совпадают";

            // The handler stays suspended here for the full two seconds, so both entries are
            // cleared only after the warning has been removed from the screen.
            await Task.Run(async () =>
            {
                await Task.Delay(2000);
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    resultPin.Text = "";
                });

            });

            //Очищаем списов PIN-кодов
            _firstLine.Clear();
            // Both lists and both indicators are reset together so the list counts keep matching
            // the filled indicator positions.
            _secondLine.Clear();

            //Очищаем индикаторы
            firstIndicator.Clear();
            secondIndicator.Clear();
        }


    }

    //Обработчик события - Нажата кнопка-back
    private void PinKeyboardBackButtonTapped(object sender, EventArgs e)
    {
        // The second entry is trimmed first, so the back key only reaches the first entry once the
        // second is empty.
        if (secondIndicator.Pop())
        {
            //Удаляем введенное значение с конца списка PIN-кода
            _secondLine.RemoveAt(_secondLine.Count - 1);
        }
        else
        {
            if (firstIndicator.Pop())
            {
                //Удаляем введенное значение с конца списка PIN-кода
                _firstLine.RemoveAt(_firstLine.Count - 1);
            }

        }
    }
    #endregion
}
