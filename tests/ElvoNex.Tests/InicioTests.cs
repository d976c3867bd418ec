/*
 * Checks that a fresh Aplicacao opens on the operation tab with nothing on top, and that the root
 * clock is set and keeps advancing.
 */
using System;
using ElvoNex.Core.Estados;
using Xunit;

namespace ElvoNex.Tests
{
    public class InicioTests
    {
        [Fact]
        public void RunAbreAOperacaoEORelogioAnda()
        {
            using var aplicacao = new Aplicacao();

            Assert.Equal(EnumTelaRoot.Operacao, aplicacao.Raiz.TelaSelecionada);
            Assert.Equal("Operacao", aplicacao.Raiz.Titulo);
            Assert.Null(aplicacao.Topo);
            Aplicacao.Esperar(() => aplicacao.Raiz.DataAtual != default);
            var primeira = aplicacao.Raiz.DataAtual;
            // Requiring a later value shows that DataAtual keeps updating after it is first set.
            Aplicacao.Esperar(() => aplicacao.Raiz.DataAtual > primeira);
        }
    }
}
