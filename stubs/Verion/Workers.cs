// Stand-in for the maker's framework (Verion): background workers.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Verion.Domain.Application.Workers
{
    public abstract class Worker
    {
    }

    public sealed class LoopingTask : IDisposable
    {
        private readonly Func<CancellationToken, Task> body;
        private CancellationTokenSource cancellation;

        public LoopingTask(Func<CancellationToken, Task> body)
        {
            this.body = body;
        }

        public void Start()
        {
            var source = new CancellationTokenSource();
            cancellation = source;
            Task.Run(async () =>
            {
                try
                {
                    await body(source.Token);
                }
                catch (OperationCanceledException) when (source.IsCancellationRequested)
                {
                }
            });
        }

        public void Stop() => cancellation?.Cancel();

        public void Dispose() => Stop();
    }
}
