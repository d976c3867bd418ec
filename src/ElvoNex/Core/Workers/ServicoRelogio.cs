/*
 * Raises DataAtualizada with the current local time about once a second, from a loop handed to a
 * LoopingTask when Start runs and stopped through Stop or Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Verion;
using Verion.Domain.Application.Workers;

namespace ElvoNex.Core.Workers
{
    public class ServicoRelogio : Worker, IDisposable
    {
        public event EventHandler<DateTime> DataAtualizada;
        private LoopingTask loopingTask;


        public void Dispose()
        {
            // The null-conditional calls let Stop and Dispose run before Start without doing
            // anything.
            loopingTask?.Dispose();
            GC.SuppressFinalize(this);
        }

        public void Start()
        {
            loopingTask = new LoopingTask(Run);
            loopingTask.Start();
        }

        public void Stop() => loopingTask?.Stop(); 

        private async Task Run(CancellationToken cancellationToken)
        {
            while
                (!cancellationToken.IsCancellationRequested)
            {
                DataAtualizada?.Invoke(this, DateTime.Now);
                // The delay takes the token, so cancellation ends the one-second wait early
                // instead of finishing it.
                await Task.Delay(1000, cancellationToken).WithSync();
            }
        }
    }
}
