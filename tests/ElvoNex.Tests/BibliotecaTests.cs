/*
 * Checks single pieces of the library: the text-to-type map of TipoControladorHelper, the value
 * editor's three ways out, the two system-back behaviours of a pop-up, and how the advanced
 * product pop-up hands its product number on. Every test except the first builds the whole program
 * through Aplicacao. It drives screens by running presenters and executing commands, then reads
 * the top of the navigation stack.
 */
using ElvoNex.Core.Enums;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.EditarDados;
using ElvoNex.Core.ViewModel.PopUp;
using Verion.Presentation.View.UseCase;
using Xunit;
using Void = Verion.Void;

namespace ElvoNex.Tests
{
    public class BibliotecaTests
    {
        [Fact]
        public void MapaDosTiposTemDozeTextosComSuasFlags()
        {
            var mapa = TipoControladorHelper.GetTiposControladores();

            // Four yes/no phrases could make sixteen texts, but the map holds twelve.
            Assert.Equal(12, mapa.Count);
            Assert.Equal(TipoControlador.Nenhum, mapa["Sem corte, sem disco, um motor e taxa fixa"]);
            Assert.Equal(TipoControlador.ComCorte | TipoControlador.ComDisco | TipoControlador.TaxaVariada, mapa["Com corte, com disco, um motor e taxa variada"]);
            Assert.Equal(TipoControlador.ComDisco | TipoControlador.ComDoisMotores | TipoControlador.TaxaVariada, mapa["Sem corte, com disco, dois motores e taxa variada"]);
            // Each phrase must match its flag both ways: a text has the phrase exactly when its
            // value has the flag, so for these four flags no text and value disagree.
            Assert.All(mapa, par => Assert.Equal(par.Key.StartsWith("Com corte"), par.Value.HasFlag(TipoControlador.ComCorte)));
            Assert.All(mapa, par => Assert.Equal(par.Key.Contains("com disco"), par.Value.HasFlag(TipoControlador.ComDisco)));
            Assert.All(mapa, par => Assert.Equal(par.Key.Contains("dois motores"), par.Value.HasFlag(TipoControlador.ComDoisMotores)));
            Assert.All(mapa, par => Assert.Equal(par.Key.EndsWith("variada"), par.Value.HasFlag(TipoControlador.TaxaVariada)));
        }

        [Fact]
        public void EditorDeDadosDevolveOEditadoOuOOriginal()
        {
            using var aplicacao = new Aplicacao();
            var editor = aplicacao.Tela<PresenterBase<EntryEditarDadosViewModel<float, float>, float, float>>();

            // The editor is a singleton, so one model serves all three runs. Each RunAsync pushes
            // the model and returns a task that completes with the value the screen finishes with;
            // the input 2.5 first appears in ValorBindado.
            var confirmado = aplicacao.Navegacao.RunAsync(editor, 2.5f);
            Assert.Equal(2.5f, editor.ModeloApresentacao.ValorBindado);
            editor.ModeloApresentacao.ValorBindado = 4f;
            editor.ModeloApresentacao.BtnConfirmar.Execute(null);
            Assert.Equal(4f, confirmado.Result);

            // BtnVoltar finishes with the input, 2.5, although ValorBindado was changed to 4.
            var voltado = aplicacao.Navegacao.RunAsync(editor, 2.5f);
            editor.ModeloApresentacao.ValorBindado = 4f;
            editor.ModeloApresentacao.BtnVoltar.Execute(null);
            Assert.Equal(2.5f, voltado.Result);

            var voltadoPeloSistema = aplicacao.Navegacao.RunAsync(editor, 2.5f);
            editor.ModeloApresentacao.ValorBindado = 4f;
            editor.ModeloApresentacao.VoltarComBackButtonPressAsync();
            Assert.Equal(2.5f, voltadoPeloSistema.Result);
            // The three runs pushed the screen three times, so an empty stack shows that each way
            // out also popped it.
            Assert.Null(aplicacao.Topo);
        }

        [Fact]
        public void VoltarPeloSistemaTiraAPaginaMasSoTerminaOPopUp()
        {
            using var aplicacao = new Aplicacao();
            var gps = aplicacao.Tela<GpsPopUpViewModel>();

            aplicacao.Raiz.BtnPopUpGps.Execute(null);
            gps.VoltarComBackButtonPressAsync(Void.Value);
            Assert.Null(aplicacao.Topo);
            Assert.Equal(EstadosDoBotao.Normal, aplicacao.Raiz.ConfiguracaoEstadoBtnGps);

            aplicacao.Raiz.BtnPopUpGps.Execute(null);
            // With the second argument true, the pop-up is finished, so the root's GPS button is
            // Normal again, but its page stays on top.
            gps.VoltarComBackButtonPressAsync(Void.Value, true);
            Assert.Same(gps, aplicacao.Topo);
            Assert.Equal(EstadosDoBotao.Normal, aplicacao.Raiz.ConfiguracaoEstadoBtnGps);
        }

        [Fact]
        public void ConfiguracaoAvancadaDoProdutoPassaOProduto()
        {
            using var aplicacao = new Aplicacao();
            var avancada = aplicacao.Tela<PresenterBase<ProdutoConfiguracaoAvancadaPopUpViewModel, Void, Void>>();
            var popUp = avancada.ModeloApresentacao;
            // Set before the pop-up runs; each screen it opens must read 2.
            popUp.Produto = 2;

            // Backing out of each configuration screen leaves the root on top, not the pop-up, so
            // the pop-up is run again before every button.
            aplicacao.Navegacao.RunAsync(avancada);
            Assert.Equal(2, aplicacao.AbrirEVoltar<ConfiguracaoDeControleViewModel>(popUp.BtnConfiguracaoDeControle, null, () => popUp.ConfiguracaoEstadoBtnControle).Produto);
            aplicacao.Navegacao.RunAsync(avancada);
            Assert.Equal(2, aplicacao.AbrirEVoltar<ConfiguracaoDePulsosViewModel>(popUp.BtnConfiguracaoDePulsos, null, () => popUp.ConfiguracaoEstadoBtnPulsos).Produto);
            aplicacao.Navegacao.RunAsync(avancada);
            Assert.Equal(2, aplicacao.AbrirEVoltar<ConfiguracaoDeEnderecoViewModel>(popUp.BtnConfiguracaoDeEndereco, null, () => popUp.ConfiguracaoEstadoBtnEndereco).Produto);
        }
    }
}
