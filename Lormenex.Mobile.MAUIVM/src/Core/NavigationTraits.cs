/*
 * Navigation extension methods that push or pop pages on the MAUI main page and report the outcome
 * through a Task of NavigationResult. NavigateTo stores the parameters, builds the page and
 * dispatches by mode, while NavigateBack dispatches a pop. Every push and pop is queued with
 * BeginInvokeOnMainThread, so the returned task completes later. Failures inside that queued work
 * become a NavigationResult carrying the exception instead of a faulted task. Modes with no
 * handler throw NotImplementedException synchronously from the calling method.
 */
using Lormenex.Mobile.MAUIVM.Core.Exceptions;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;
using Lormenex.Mobile.MAUIVM.Navigation;
using System.Diagnostics;

namespace Lormenex.Mobile.MAUIVM.Core;

public static partial class NavigationTraits
{
    /// <summary>
    /// Navigation of the current main page; when the application, main page or navigation is null,
    /// it breaks into an attached debugger and then throws.
    /// </summary>
    public static INavigation TopNavigation
    {
        get
        {
            var navigation = Application.Current?.MainPage?.Navigation;
            if (navigation != null)
            {
                return navigation;
            }

            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            throw new TopNavigationException();
        }
    }

    private static void Push(NavigationPushParams pushParams)
    {
        // CreatePage builds the page instance from the target type, so the page exists before the
        // mode is checked.
        var newPage = CreatePage<Page>(pushParams.To);
        PushByMode(pushParams.Mode, newPage, pushParams.OnCompletedTask, pushParams.Animation, pushParams.NewNavigationStack);
    }

    private static void PushByMode(VMNavigationMode mode, Page page, TaskCompletionSource<NavigationResult> tcs, bool animation, bool navigtionStack = false)
    {
        switch (mode)
        {
            case VMNavigationMode.RootPage:
                RootPush(page, tcs);
                break;

            case VMNavigationMode.NavigationRootPage:
                NavigationRootPush(page, tcs);
                break;

            case VMNavigationMode.Normal:
                NormalPush(page, tcs, animation);
                break;

            case VMNavigationMode.Modal:
                ModalPush(page, tcs, animation, navigtionStack);
                break;

            case VMNavigationMode.Shell:
                ShellPush(page, tcs);
                break;

            default:
                // Unknown modes throw here on the caller's thread before any main-thread work is
                // queued, so NavigateTo throws instead of returning a task.
                throw new NotImplementedException(mode.ToString());
        }
    }

    private static void RootPush(Page newPage, TaskCompletionSource<NavigationResult> pushInfoOnCompletedTask) =>
        MainThread.BeginInvokeOnMainThread(() =>
        {
            try
            {
                // Reading MainPage throws when Application.Current is null, sending that case to
                // the outer catch as a failed result.
                _ = Application.Current.MainPage;
                // Disposing and unbinding the old root are best effort; any exception here is
                // swallowed so the page swap still happens.
                try
                {
                    (Application.Current.MainPage as IDisposable).Dispose();
                    Application.Current.MainPage.BindingContext = null;
                }
                catch (Exception)
                {
                    // ignore
                }

                Application.Current.MainPage = newPage;
                // A NavigationResult built with null marks success; every handler in this class
                // uses the same convention.
                pushInfoOnCompletedTask.SetResult(new NavigationResult(null));
                GC.Collect();
            }
            catch (Exception ex)
            {
                pushInfoOnCompletedTask.SetResult(new NavigationResult(ex));
            }
        });

    private static void NavigationRootPush(Page newPage, TaskCompletionSource<NavigationResult> pushInfoOnCompletedTask) =>
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    _ = Application.Current.MainPage;

                    (Application.Current.MainPage as IDisposable)?.Dispose();
                    // Wrapping in NavigationPage gives the new root a stack that later Normal
                    // pushes and pops reach through TopNavigation.
                    Application.Current.MainPage = new NavigationPage(newPage);
                    pushInfoOnCompletedTask.SetResult(new NavigationResult(null));

                    GC.Collect();
                }
                catch (Exception ex)
                {
                    pushInfoOnCompletedTask.SetResult(new NavigationResult(ex));
                }
            });

    private static void NormalPush(Page newPage, TaskCompletionSource<NavigationResult> completed, bool animation) =>
           MainThread.BeginInvokeOnMainThread(async () =>
           {
               try
               {
                   // Pushes onto whatever navigation the main page exposes; if TopNavigation
                   // throws, that exception is returned in the result.
                   await TopNavigation.PushAsync(newPage, animation);
                   completed.SetResult(new NavigationResult(null));
               }
               catch (Exception ex)
               {
                   completed.SetResult(new NavigationResult(ex));
               }
           });

    /// <summary>
    /// PushByMode always passes this flag and NavigateTo defaults it to false, so a modal page gets
    /// its own NavigationPage only when requested.
    /// </summary>
    private static void ModalPush(Page newPage, TaskCompletionSource<NavigationResult> completed, bool animation, bool newNavigationStack = true) =>
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (newNavigationStack)
                    {
                        // Wrapping gives the modal page its own navigation stack, so further pages
                        // can be pushed inside the modal.
                        newPage = new NavigationPage(newPage);
                    }
                    await TopNavigation.PushModalAsync(newPage, animation);
                    completed.SetResult(new NavigationResult(null));
                }
                catch (Exception ex)
                {
                    completed.SetResult(new NavigationResult(ex));
                }
            });

    private static void ShellPush(Page shellPage, TaskCompletionSource<NavigationResult> pushInfoOnCompletedTask = null) =>
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                // When the main page is already a Shell, the page is inserted before the first
                // entry of the shell's stack and the stack is popped to its root; with an empty
                // stack nothing changes, but success is still reported. Otherwise the page becomes
                // the main page.
                if (Application.Current.MainPage is Shell topShell)
                {
                    var stack = topShell.Navigation.NavigationStack;
                    //// Save navigation (needed when a toplevel page is visible)
                    if (stack.Any())
                    {
                        topShell.Navigation.InsertPageBefore(shellPage, stack.FirstOrDefault());
                        await topShell.Navigation.PopToRootAsync();
                    }
                }
                else
                {
                    Application.Current.MainPage = shellPage;
                }

                // PushByMode always passes a source, so the null default is not reached from
                // NavigateTo.
                pushInfoOnCompletedTask.SetResult(new NavigationResult(null));
            }
            catch (Exception ex)
            {
                pushInfoOnCompletedTask.SetResult(new NavigationResult(ex));
            }
        });

    private static void Pop(NavigationPopParams popInfo)
    {
        switch (popInfo.Mode)
        {
            case VMNavigationMode.Normal:
                NormalPop(popInfo.OnCompletedTask);
                break;

            case VMNavigationMode.Modal:
                ModalPop(popInfo.OnCompletedTask);
                break;

            default:
                // Only Normal and Modal can be popped; other modes throw synchronously from
                // NavigateBack.
                throw new NotImplementedException();
        }
    }

    private static void NormalPop(TaskCompletionSource<NavigationResult> completed) => MainThread.BeginInvokeOnMainThread(async () =>
       {
           try
           {
               await TopNavigation.PopAsync();
               completed.SetResult(new NavigationResult(null));
           }
           catch (Exception ex)
           {
               completed.SetResult(new NavigationResult(ex));
           }
       });

    private static void ModalPop(TaskCompletionSource<NavigationResult> completed) => MainThread.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                await TopNavigation.PopModalAsync();
                completed.SetResult(new NavigationResult(null));
            }
            catch (Exception ex)
            {
                completed.SetResult(new NavigationResult(ex));
            }
        });

    public static Task<NavigationResult> NavigateTo<T>(this ITrait<NavigateTrait> trait, VMNavigationMode mode = VMNavigationMode.Normal, Dictionary<string, object> parameters = null, bool animation = false, bool navigtionStack = false) where T : Page
    {
        // Parameters are stored under the page type name plus Model (LoginPage gives
        // LoginPageModel), with an empty dictionary when none are passed. Storing happens before
        // the push, so it takes place even if the mode then throws.
        ParametersService.Set(new ParametersInfo($"{typeof(T).Name}Model", parameters ?? new Dictionary<string, object>()));
        var tcs = new TaskCompletionSource<NavigationResult>();
        Push(new NavigationPushParams()
        {
            To = typeof(T),
            Mode = mode,
            Animation = animation,
            NewNavigationStack = navigtionStack,
            OnCompletedTask = tcs
        });
        // The task completes when the main-thread work finishes and does not fault on navigation
        // errors, so callers must check the NavigationResult.
        return tcs.Task;
    }

    public static Task<NavigationResult> NavigateBack(this ITrait<NavigateTrait> trait, VMNavigationMode mode = VMNavigationMode.Normal)
    {
        // As with NavigateTo, the caller awaits this source, which the queued pop completes with
        // success or with the caught exception.
        var tcs = new TaskCompletionSource<NavigationResult>();
        Pop(new NavigationPopParams()
        {
            Mode = mode,
            OnCompletedTask = tcs
        });

        return tcs.Task;
    }
}
