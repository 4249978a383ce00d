using System.Collections.Generic;
using System.Threading.Tasks;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using System;
using System.Threading;

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects
{   
    /// <summary>
    /// Базовый класс для всех viewmodel проекта.
    /// </summary>
    public abstract class BaseViewModel : BindableCommand
    {
        /// <summary>
        /// Признак того, что объект был "Dispose"
        /// </summary>
        protected bool _disposed = false;

        /// <summary>
        /// Called from the State setter after the new value is stored, so an override that reads
        /// State sees the value just assigned.
        /// </summary>
        protected abstract void StateChanged(StateOfView state);

        #region PROPERTIES

        /// <summary>
        /// состояние представления
        /// </summary>
        public StateOfView State
        {
            // Clean is passed as the default for a state that was never assigned.
            get => Get(StateOfView.Clean);
            set 
            {
                Set(value);
                StateChanged(value);
            }
        }

        /// <summary>
        /// Признак того, что загрузка данных началась
        /// </summary>
        public bool IsLoadDataStarted { get => Get<bool>(); protected internal set => Set(value); }

        /// <summary>
        /// Признак того, что данные загружены и представление искомого содержимого готово.
        /// Используется для выполнения условного выполнения команд в основной ViewModel-страницы
        /// </summary>
        public bool IsLoaded { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// Признак того, что вью-модель активна
        /// </summary>
        public bool IsAppeared { get => Get<bool>(); set => Set(value); }
        
        /// <summary>
        /// есть подключение к сети интернет
        /// </summary>
        public bool IsConnected => Connectivity.Current.NetworkAccess == NetworkAccess.Internet || Connectivity.Current.NetworkAccess == NetworkAccess.ConstrainedInternet;

        /// <summary>
        /// Токен на прерывание всего оперативного
        /// </summary>
        public CancellationToken CancellationToken => _cancellationTokenSource?.Token ?? CancellationToken.None;

        /// <summary>
        /// Параметры навигации
        /// </summary>
        protected Dictionary<string, object> NavigationParams { get => Get<Dictionary<string, object>>(); private set => Set(value); }
       
        #endregion PROPERTIES

        #region FIELDS

        /// <summary>
        /// Источник токена для отмены всех операций
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        #endregion FIELDS

        #region CTOR

        /// <summary>
        /// Starts with an empty dictionary so that GetParameter finds no key, not a null map,
        /// before any parameters arrive.
        /// </summary>
        public BaseViewModel()
        {
            NavigationParams = new Dictionary<string, object>();
        }

        #endregion CTOR

        #region PUBLIC METHODS
      

        /// <summary>
        /// Событие срабатывает, когда контент страницы становится видимым (page.IsVisible = true)
        /// </summary>
        public virtual Task OnPageAppearing()
        {
            IsAppeared = true;
            return Task.FromResult(0);
        }

        /// <summary>
        /// Событие срабатывает, когда контент страницы становится невидимым (page.IsVisible = false)
        /// </summary>
        public virtual Task OnPageDisappearing()
        {
            IsAppeared = false;
            return Task.FromResult(0);
        }

        /// <summary>
        /// Загрузка контента страницы. 
        /// <para>
        /// Когда страница загружается в первый раз - запускается загрузка данных LoadDataAsync
        /// т.е. простыми словами: - загрузка начинается при первом показе страницы.
        /// Это защита, чтобы лишний раз не делать запросы на сервер
        /// </para>
        /// </summary>
        public virtual Task OnPageLoading()
        {
            // Repeat calls are skipped once IsLoadDataStarted is true; this method does not set
            // the flag itself.
            if (IsLoadDataStarted) return Task.CompletedTask;
            
            // Fire-and-forget on the thread pool. The token is read now and only stops the start
            // if it is already cancelled; LoadDataAsync gets no token. The returned task completes
            // before loading does.
            Task.Run(LoadDataAsync, CancellationToken);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Загрузка данных
        /// </summary>
        protected virtual async Task LoadDataAsync()
        {
            // Being offline is reported through State, but loading goes on and navigation
            // parameters are still applied.
            if (!IsConnected) State = StateOfView.NoInternet;
            
            //стартовый метод установки параметров
            SetNavigationParams();
            await Task.Delay(1);
        }

        /// <summary>
        /// Work started by OnPageLoading runs on a pool thread; use this to touch the UI from
        /// there.
        /// </summary>
        protected void InvokeInMainThread(Action method)
        {
            Device.BeginInvokeOnMainThread(method);
        }
        #endregion PUBLIC METHODS


        #region NAVIGATION 

        /// <summary>
        /// Установка навигационных параметров
        /// </summary>
        private void SetNavigationParams()
        {
            // Parameters are looked up by the concrete type, so instances of the same view model
            // type share one entry.
            var par = ParametersService.Get(GetType());
            SetNavigationParams(par);
        }

        private void SetNavigationParams(Dictionary<string, object> parameters)
        {
            // A null or empty set keeps the current dictionary and does not call
            // OnSetNavigationParams.
            if (parameters is not null && parameters.Count > 0)
            {
                NavigationParams = parameters;
                OnSetNavigationParams();
            }
        }
        /// <summary>
        /// Метод извлекает параметр навигации
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого результа</typeparam>
        /// <param name="key">ключ</param>
        /// <returns>извлеченный параметр</returns>
        protected T GetParameter<T>(string key)
        {
            // A missing key yields default(T), for example 0 for int, not an exception.
            if (NavigationParams == null || (NavigationParams != null && !NavigationParams.ContainsKey(key)))
                return default;

            // Throws InvalidCastException if the stored value is not a T; a stored null cast to a
            // value type throws NullReferenceException.
            return (T)NavigationParams[key];
        }

        /// <summary>
        /// Метод вызывается сразу после установки параметров навигации
        /// </summary>
        public virtual void OnSetNavigationParams() { }

        #endregion NAVIGATION


        #region DISPOSE

        /// <summary>
        /// Отмена всех выполняющихся операций
        /// </summary>
        protected void OperationsCancel()
        {
            // Cancels every token handed out so far, then swaps in a fresh source so that work
            // started afterwards is not cancelled at once. Tokens read earlier stay cancelled.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
        }

        // Public implementation of Dispose pattern callable by consumers.
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            OperationsCancel();
            // The shared parameter entry is removed only on an explicit Dispose, not from the
            // finalizer, which should not touch other managed objects.
            if (disposing)
                ParametersService.Remove(GetType());
            _disposed = true;
        }

        ~BaseViewModel() => Dispose(false);
        #endregion DISPOSE
    }
}
