/*
 * Publishes simulated tractor readings for speed, area and productivity, each drawn from Random
 * rather than measured. Each reading has its own LoopingTask loop and its own event. Start builds
 * all three loops before starting any of them. Stop and Dispose act on whichever loops exist.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Verion;
using Verion.Domain.Application.Workers;

namespace ElvoNex.Core.Workers
{
    public class ServicoTrator : Worker, IDisposable
    {
        public event EventHandler<double> VelocidadeAtual;
        public event EventHandler<double> AreaAtual;
        public event EventHandler<double> ProdutividadeAtual;

        private LoopingTask taskVelocidade;
        private LoopingTask taskArea;
        private LoopingTask taskProdutividade;


        public void Dispose()
        {
            taskVelocidade?.Dispose();
            taskArea?.Dispose();
            taskProdutividade?.Dispose();
        }

        public void Start()
        {
            // The three loops run independently, so their events do not line up: speed fires near
            // 0, 400 and 800 ms, area near 0, 450 and 900 ms, and productivity near 0, 500 and
            // 1000 ms.
            taskVelocidade = new LoopingTask(RunVelocidade);
            taskArea = new LoopingTask(RunArea);
            taskProdutividade = new LoopingTask(RunProdutividade);
            taskVelocidade.Start();
            taskArea.Start();
            taskProdutividade.Start();
        }
        
        public void Stop()
        {
            taskVelocidade?.Stop();
            taskArea?.Stop();
            taskProdutividade?.Stop();
        }

        private async Task RunVelocidade(CancellationToken cancellationToken)
        {
            while
                (!cancellationToken.IsCancellationRequested)
            {
                // NextDouble returns a value in [0, 1), so speed lies in [0, 10); for example, 0.5
                // gives 5.
                VelocidadeAtual?.Invoke(this, (new Random()).NextDouble() * 10);
                await Task.Delay(400, cancellationToken).WithSync();
            }
        }

        private async Task RunArea(CancellationToken cancellationToken)
        {
            while
                (!cancellationToken.IsCancellationRequested)
            {
                // The scale of 12 keeps area in [0, 12).
                AreaAtual?.Invoke(this, (new Random()).NextDouble() * 12);
                await Task.Delay(450, cancellationToken).WithSync();
            }
        }

        private async Task RunProdutividade(CancellationToken cancellationToken)
        {
            while
                (!cancellationToken.IsCancellationRequested)
            {
                // The scale of 7 keeps productivity in [0, 7).
                ProdutividadeAtual?.Invoke(this, (new Random()).NextDouble() * 7);
                await Task.Delay(500, cancellationToken).WithSync();
            }
        }
    }
}
