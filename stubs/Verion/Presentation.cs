// Stand-in for the maker's framework (Verion): screen models, presenters, navigation and commands.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion.Presentation.View.UseCase;

namespace Verion.Presentation.View
{
    public abstract class PresentationModelBase<TInput, TResult> : INotifyPropertyChanged, IDisposable
    {
        private TaskCompletionSource<TResult> currentRun;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual Task OnRunStarting(TInput input) => Task.CompletedTask;

        protected Task Finish(TResult result)
        {
            currentRun?.TrySetResult(result);
            return Task.CompletedTask;
        }

        internal async Task<TResult> Run(TInput input)
        {
            var run = new TaskCompletionSource<TResult>();
            currentRun = run;
            await OnRunStarting(input);
            return await run.Task;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public enum NavigationAction
    {
        Push,
        PushModal,
        PresentModal,
        Show,
        NavigateTo,
        Append,
        ResetAndPush,
        Back
    }

    public class NavigationController
    {
        private readonly List<object> stack = new List<object>();

        /// <summary>The screen on top of the stack, or null when only the root is open.</summary>
        public object CurrentPage
        {
            get
            {
                lock (stack)
                    return stack.Count == 0 ? null : stack[^1];
            }
        }

        public Task<TResult> RunAsync<TResult>(IPresenter<Void, TResult> presenter, NavigationAction action = NavigationAction.Push)
            => RunAsync(presenter, Void.Value, action);

        public Task<TResult> RunAsync<TInput, TResult>(IPresenter<TInput, TResult> presenter, TInput input, NavigationAction action = NavigationAction.Push)
        {
            lock (stack)
            {
                if (action == NavigationAction.ResetAndPush)
                    stack.Clear();
                stack.Add(presenter.ModeloApresentacao);
            }
            return presenter.ModeloApresentacao.Run(input);
        }

        public Task PopAsync()
        {
            lock (stack)
            {
                if (stack.Count > 0)
                    stack.RemoveAt(stack.Count - 1);
            }
            return Task.CompletedTask;
        }
    }

    public enum SynchronizationBehavior
    {
        Normal,
        Disallow,
        ReturnWhenSynchronized,
        Asynchronous,
        HideAndBlock,
        LockExecute,
        OnlySynchronizedExecute,
        WaitingInputValidated
    }

    /// <summary>
    /// Runs its handler once at a time: until the run completes, CanExecute is false and Execute
    /// does nothing. Every behaviour acts alike here. A fault stays in Execution for the shell.
    /// </summary>
    public sealed class SynchronizedCommand : ICommand, IDisposable
    {
        private readonly Func<object, Task> execute;
        private bool running;
        private bool disposed;

        public SynchronizedCommand(Func<Task> execute, SynchronizationBehavior behavior = SynchronizationBehavior.Normal, bool flag = false)
            : this(_ => execute(), behavior, flag)
        {
        }

        public SynchronizedCommand(Func<object, Task> execute, SynchronizationBehavior behavior = SynchronizationBehavior.Normal, bool flag = false)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public Task Execution { get; private set; } = Task.CompletedTask;

        public bool CanExecute(object parameter) => !disposed && !running;

        public void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;
            running = true;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            Task task;
            try
            {
                task = execute(parameter) ?? Task.CompletedTask;
            }
            catch (Exception exception)
            {
                task = Task.FromException(exception);
            }
            Execution = task;
            task.ContinueWith(_ =>
            {
                running = false;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        public void Dispose() => disposed = true;
    }
}

namespace Verion.Presentation.View.UseCase
{
    public interface IPresenter<TInput, TResult>
    {
        PresentationModelBase<TInput, TResult> ModeloApresentacao { get; }
    }

    public class PresenterBase<TModel, TInput, TResult> : IPresenter<TInput, TResult>
        where TModel : PresentationModelBase<TInput, TResult>
    {
        public PresenterBase(TModel modeloApresentacao)
        {
            ModeloApresentacao = modeloApresentacao;
        }

        public TModel ModeloApresentacao { get; }

        PresentationModelBase<TInput, TResult> IPresenter<TInput, TResult>.ModeloApresentacao => ModeloApresentacao;
    }
}
