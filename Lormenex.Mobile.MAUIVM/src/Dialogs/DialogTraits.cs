/*
 * Extension methods on ITrait<DialogTrait> and ITrait<PopupTrait> that show toasts, loading huds,
 * alerts, action sheets, confirm questions and popups through UserDialogs and PopupService. Every
 * UserDialogs call except ShowToast is posted to the main thread with BeginInvokeOnMainThread.
 * Those methods therefore return before the dialog appears and report the outcome through a
 * TaskCompletionSource. Sheet, question and action-loading outcomes come back as DialogResult
 * values holding either the value or the caught exception, instead of faulting the task. Popups
 * receive their parameters through ParametersService under the view type name plus "Model".
 */
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Core.EventsArgs;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;
using Lormenex.Mobile.MAUIVM.Core.Tools;
using Lormenex.Mobile.MAUIVM.Navigation;
using Controls.UserDialogs.Maui;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SyroNex.Popups;

namespace Lormenex.Mobile.MAUIVM.Dialogs
{
    public static partial class DialogTraits
    {
        #region Toasts

        public static void ShowToast(this ITrait<DialogTrait> trait, string text, bool longTime = false, string icon = null)
        {
            // An empty string also counts as missing here, yet still raises ArgumentNullException.
            if (string.IsNullOrEmpty(text))
                throw new ArgumentNullException("text");

            // The toast always sits at the bottom; longTime picks 2 seconds, otherwise 1.
            var toast = new ToastConfig()
            {
                Icon = icon,
                Message = text,
                Duration = TimeSpan.FromSeconds(longTime ? 2 : 1),
                Position = ToastPosition.Bottom
            };

            // Runs on the caller's thread, unlike the other dialog methods, which post to the main
            // thread.
            UserDialogs.Instance.ShowToast(toast);
        }

        #endregion

        #region Hud

        public static void ShowLoading(this ITrait<DialogTrait> trait, string message)
        {
            // Posted to the main thread, so the hud appears only after this method has returned.
            MainThread.BeginInvokeOnMainThread(() => UserDialogs.Instance.Loading(message));
        }

        public static void HideLoading(this ITrait<DialogTrait> trait)
        {
            // HideHud is also the only call CloseAllDialogs makes, and it is how the hud from
            // ShowActionLoading gets closed.
            MainThread.BeginInvokeOnMainThread(() => UserDialogs.Instance.HideHud());
        }

        #endregion

        #region LoadinfDialogs

        /// <summary>
        /// Runs loadingParam.Method on a thread-pool task while a cancellable, black-masked hud
        /// shows Message. The returned task completes with true on success, or with false plus the
        /// exception when Method throws, cancellation exceptions included. Nothing here hides the
        /// hud, so callers close it with HideLoading.
        /// </summary>
        public static Task<DialogResult<bool>> ShowActionLoading(this ITrait<DialogTrait> trait, LoadingParam loadingParam)
        {
            var completedTask = new TaskCompletionSource<DialogResult<bool>>();
            // Task.Run moves Method off the caller's thread, so the hud below is posted whether or
            // not Method has finished.
            var tasks = Task.Run(async () =>
            {
                try
                {
                    await loadingParam.Method(loadingParam.CancellationToken);
                    completedTask.SetResult(new DialogResult<bool>(true));
                }
                catch (Exception ex)
                {
                    // The exception is turned into a result instead of faulting the returned task.
                    completedTask.SetResult(new DialogResult<bool>(false, ex));
                }
            });
            // The hud's cancel action invokes CancelMethod without a null check, so CancelMethod
            // must be set.
            MainThread.BeginInvokeOnMainThread(() =>
                UserDialogs.Instance.Loading("", loadingParam.Message, true, MaskType.Black, () =>
                {
                    loadingParam.CancelMethod();
                }));
            Task.WhenAll(tasks);
            // This task finishes when Method does, not when the hud closes.
            return completedTask.Task;
        }

        #endregion

        #region Alerts

        /// <summary>
        /// The returned task completes when the user taps the alert's single button, whose label
        /// comes from Cancel; null params throw before anything is posted.
        /// </summary>
        public static Task ShowAllert(this ITrait<DialogTrait> trait, DialogAlertParams alertParam)
        {
            if (alertParam == null)
            {
                throw new ArgumentNullException("alertParam");
            }

            // The bool is only a completion signal, since callers await a plain Task.
            var completedTask = new TaskCompletionSource<bool>();
            MainThread.BeginInvokeOnMainThread(() =>
            {
                UserDialogs.Instance.Alert(new AlertConfig()
                {
                    Title = alertParam.Title,
                    Message = alertParam.Message,
                    OkText = alertParam.Cancel,
                    Action = () => completedTask.SetResult(true),
                    BackgroundColor = Colors.WhiteSmoke,
                    MessageColor = Colors.DimGray

                });
            });
            return completedTask.Task;
        }

        #endregion

        #region DialogSheet

        public static Task<DialogResult<string>> ShowSheet(this ITrait<DialogTrait> trait, DialogSheetParams sheetParam)
        {
            if (sheetParam == null)
            {
                throw new ArgumentNullException("sheetParam");
            }

            var completedTask = new TaskCompletionSource<DialogResult<string>>();

            // The async lambda catches its own exceptions, so the returned task completes even
            // when the sheet call fails.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var result = await UserDialogs.Instance.ActionSheetAsync(null, sheetParam.Title, sheetParam.Cancel, sheetParam.Destruction, null, true, default, sheetParam.Items);
                    // The string is returned unchanged; if it is null, IsValid is false even
                    // without an exception.
                    completedTask.SetResult(new DialogResult<string>(result, null));
                }
                catch (Exception ex)
                {
                    // A failure gives a null Value plus the exception, so IsValid is false.
                    completedTask.SetResult(new DialogResult<string>(null, ex));
                }
            });

            return completedTask.Task;
        }

        #endregion

        #region DialogQuestion

        public static Task<DialogResult<bool>> ShowQuestion(this ITrait<DialogTrait> trait, DialogQuestionParams @params)
        {
            var completedTask = new TaskCompletionSource<DialogResult<bool>>();

            // If ConfirmAsync throws, the exception comes back as the result's Exception with a
            // false value.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                    {
                        Message = @params.Question,
                        Title = @params.Title,
                        OkText = @params.Positive,
                        CancelText = @params.Negative,
                        BackgroundColor = Colors.WhiteSmoke,
                        MessageColor = Colors.DimGray,
                        TitleColor = Colors.DimGray,
                        NegativeButtonTextColor = Colors.DimGray,
                        PositiveButtonTextColor = Colors.DimGray

                    }, default);
                    // bool is never null, so IsValid here depends only on whether an exception was
                    // caught.
                    completedTask.SetResult(new DialogResult<bool>(result, null));
                }
                catch (Exception ex)
                {
                    completedTask.SetResult(new DialogResult<bool>(false, ex));
                }
            });

            return completedTask.Task;
        }

        #endregion

        #region DialogClearing

        /// <summary>
        /// Posts a single HideHud call to the main thread, the same call HideLoading makes.
        /// </summary>
        public static void CloseAllDialogs(this ITrait<DialogTrait> trait)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                UserDialogs.Instance.HideHud();
            });
        }

        #endregion

        #region Popup

        /// <summary>
        /// Stores the parameters, builds the view, shows it, and waits until the view completes the
        /// injected source; only then is the top popup hidden. ParametersService.Get looks up by
        /// type.Name, so a model class named after the view plus "Model" reads these parameters
        /// with Get(typeof(thatModel)).
        /// </summary>
        public static async Task OpenPopup<T>(this ITrait<PopupTrait> trait, Dictionary<string, object> parameters = null) where T : BasePopupView
        {
            // A null dictionary is replaced by an empty stored one; for a view type InfoPopup the
            // key is "InfoPopupModel".
            ParametersService.Set(new ParametersInfo($"{typeof(T).Name}Model",
                    parameters is null ? new Dictionary<string, object>() : parameters));

            TaskCompletionSource<PopupDismissedEventArgs> completedTask = new TaskCompletionSource<PopupDismissedEventArgs>();
            T view = CreatePage<T>(typeof(T), Array.Empty<object>());
            view.InjectTaskCompletionSource(completedTask);
            if (view != null)
            {
                await PopupService.Current.ShowPopupAsync(view);
            }

            // Dismissal reaches this method only when the view sets the injected source.
            await completedTask.Task;
            await PopupService.Current.HidePopupAsync();
        }

        /// <summary>
        /// Same flow as OpenPopup&lt;T&gt;, but returns the dismissal's Result converted with as. A
        /// result of another type therefore gives null.
        /// </summary>
        public static async Task<TResult> OpenPopup<T, TResult>(this ITrait<PopupTrait> trait, Dictionary<string, object> parameters = null)
            where T : BasePopupView
            where TResult : class
        {
            ParametersService.Set(new ParametersInfo($"{typeof(T).Name}Model",
                                parameters is null ? new Dictionary<string, object>() : parameters));

            TaskCompletionSource<PopupDismissedEventArgs> completedTask = new TaskCompletionSource<PopupDismissedEventArgs>();
            T view = CreatePage<T>(typeof(T), Array.Empty<object>());
            view.InjectTaskCompletionSource(completedTask);

            if (view != null)
            {
                await PopupService.Current.ShowPopupAsync(view);
                var result = await completedTask.Task;
                await PopupService.Current.HidePopupAsync();

                if (result != null)
                {
                    return result.Result as TResult;
                }
            }

            // Reached when the view or the dismissal args are null; default for a class type is
            // null.
            return default;
        }

        #endregion
    }
}
