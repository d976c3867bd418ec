using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ElvoNex.App;
using ElvoNex.Core.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using Verion.Presentation.View;

namespace ElvoNex.Tests
{
    /// <summary>
    /// The program as Main joins it, with the answers to its questions given in advance; Run(false)
    /// so that leaving finishes the root instead of ending the test process.
    /// </summary>
    internal sealed class Aplicacao : IDisposable
    {
        public Aplicacao(string respostas = "")
        {
            Provedor = ComposicaoRaiz.Criar(new StringReader(respostas), Saida);
            Navegacao = Tela<NavigationController>();
            Raiz = Tela<RootViewModel>();
            Raiz.Run(false);
        }

        public ServiceProvider Provedor { get; }
        public StringWriter Saida { get; } = new StringWriter();
        public NavigationController Navegacao { get; }
        public RootViewModel Raiz { get; }
        public object Topo => Navegacao.CurrentPage;

        public T Tela<T>() => Provedor.GetRequiredService<T>();

        /// <summary>Waits for a state reached in the background, for ten seconds at most.</summary>
        public static void Esperar(Func<bool> condicao)
        {
            var relogio = Stopwatch.StartNew();
            while (!condicao())
            {
                if (relogio.Elapsed > TimeSpan.FromSeconds(10))
                    throw new TimeoutException("O estado esperado não chegou.");
                Thread.Sleep(5);
            }
        }

        public void Dispose() => Provedor.Dispose();
    }
}
