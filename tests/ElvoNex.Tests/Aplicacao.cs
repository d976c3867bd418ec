using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.App;
using ElvoNex.Core.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using Verion.Presentation.View;
using Xunit;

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

        /// <summary>Presses BtnVoltar of the screen on top, as a person would.</summary>
        public void Voltar() => ((ICommand)Topo.GetType().GetProperty("BtnVoltar").GetValue(Topo)).Execute(null);

        /// <summary>
        /// Presses a button that opens a screen: the screen is on top and the button's state is
        /// Pressionado while it is open, Normal after its BtnVoltar, which leaves the screen depois
        /// on top (the root when null).
        /// </summary>
        public T AbrirEVoltar<T>(ICommand botao, object parametro, Func<EstadosDoBotao> estado, object depois = null)
        {
            botao.Execute(parametro);
            var tela = Assert.IsType<T>(Topo);
            Assert.Equal(EstadosDoBotao.Pressionado, estado());
            Voltar();
            Assert.Same(depois, Topo);
            Assert.Equal(EstadosDoBotao.Normal, estado());
            return tela;
        }

        /// <summary>Waits for a state reached in the background, for thirty seconds at most.</summary>
        public static void Esperar(Func<bool> condicao)
        {
            var relogio = Stopwatch.StartNew();
            while (!condicao())
            {
                if (relogio.Elapsed > TimeSpan.FromSeconds(30))
                    throw new TimeoutException("O estado esperado não chegou.");
                Thread.Sleep(5);
            }
        }

        public void Dispose() => Provedor.Dispose();
    }
}
