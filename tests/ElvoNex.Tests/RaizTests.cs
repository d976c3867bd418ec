/*
 * Checks the root view model. The tabs set screen and title. Both power commands flip one flag.
 * Guide zoom is clamped and ignores non-numeric text. Shown tractor speed is the average of the
 * new reading and the last shown value. Exit asks on the console and ends the root run only on a
 * yes. Each root button opens its pop-up or screen and stays pressed while it is open. Motor or
 * product numbers without a separate screen are only stored on the pop-up.
 */
using System;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel;
using ElvoNex.Core.ViewModel.Avaliacao;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.PopUp;
using ElvoNex.Core.ViewModel.Teste;
using ElvoNex.Core.Workers;
using Verion.Presentation.View.UseCase;
using Xunit;
using Void = Verion.Void;

namespace ElvoNex.Tests
{
    public class RaizTests
    {
        [Fact]
        public void AbasTrocamTelaETitulo()
        {
            using var aplicacao = new Aplicacao();
            var raiz = aplicacao.Raiz;

            raiz.NavegarConfiguracao.Execute(null);
            // The expected titles are "Configuração" and "Navegação" with accents, and "Operacao"
            // without.
            Assert.Equal((EnumTelaRoot.Configuracao, "Configuração"), (raiz.TelaSelecionada, raiz.Titulo));
            raiz.NavegarNavegacao.Execute(null);
            Assert.Equal((EnumTelaRoot.Navegacao, "Navegação"), (raiz.TelaSelecionada, raiz.Titulo));
            raiz.NavegarOperacao.Execute(null);
            Assert.Equal((EnumTelaRoot.Operacao, "Operacao"), (raiz.TelaSelecionada, raiz.Titulo));
        }

        [Fact]
        public void OsDoisBotoesDeEnergiaInvertemAMesmaAplicacaoLigada()
        {
            using var aplicacao = new Aplicacao();

            // Both power commands flip the same AplicacaoLigada: the first turns it on, the second
            // turns it off.
            aplicacao.Raiz.BtnOperacaoPower.Execute(null);
            Assert.True(aplicacao.Raiz.AplicacaoLigada);
            aplicacao.Raiz.BtnConfiguracaoPower.Execute(null);
            Assert.False(aplicacao.Raiz.AplicacaoLigada);
        }

        [Fact]
        public void ZoomParaEmVinteEIgnoraTextoPerspectivaEModo()
        {
            using var aplicacao = new Aplicacao();
            var raiz = aplicacao.Raiz;

            // 25 steps of +1 stop at 20, so zoom is clamped there.
            for (var passo = 0; passo < 25; passo++)
                raiz.IGuideZoom.Execute("1");
            Assert.Equal(20, raiz.GuideZoom);
            // Non-numeric text leaves the zoom unchanged.
            raiz.IGuideZoom.Execute("abc");
            Assert.Equal(20, raiz.GuideZoom);
            // 45 steps of -1 move from 20 down to -20 and stop. Forty steps are enough; the five
            // extra steps show the lower clamp.
            for (var passo = 0; passo < 45; passo++)
                raiz.IGuideZoom.Execute("-1");
            Assert.Equal(-20, raiz.GuideZoom);

            raiz.IGuidePerspectiva.Execute(3);
            Assert.Equal(3, raiz.GuiderPerspectiva);

            // The navigation mode toggles between 0 and 1 on each call.
            raiz.IGuideModoNavegacao.Execute(null);
            Assert.Equal(1, raiz.GuideModoNavegacao);
            raiz.IGuideModoNavegacao.Execute(null);
            Assert.Equal(0, raiz.GuideModoNavegacao);
        }

        [Fact]
        public void LeiturasDoTratorSaoMediadasComOValorMostrado()
        {
            using var aplicacao = new Aplicacao();
            var raiz = aplicacao.Raiz;
            var trator = aplicacao.Tela<ServicoTrator>();
            var leituras = 0;
            var anterior = double.NaN;
            var erradas = 0;
            // When this handler runs, the root must already show the averaged value. For example,
            // a shown 10 and a new reading of 14 must give 12. The first event only seeds
            // anterior, since there is no previous value yet.
            trator.VelocidadeAtual += (_, leitura) =>
            {
                if (!double.IsNaN(anterior) && raiz.VelocidadeAtual != (leitura + anterior) / 2)
                    erradas++;
                anterior = raiz.VelocidadeAtual;
                leituras++;
            };

            // Waits for at least three readings and for nonzero area and productivity before
            // counting mismatches.
            Aplicacao.Esperar(() => leituras >= 3 && raiz.AreaAtual != 0 && raiz.ProdutividadeAtual != 0);
            Assert.Equal(0, erradas);
        }

        [Fact]
        public void SairPerguntaENoSimTerminaAExecucaoDaRaiz()
        {
            // The console input answers the exit prompt twice: "n" the first time and "s" the
            // second.
            using var aplicacao = new Aplicacao("n\ns\n");
            // Runs the root presenter through navigation. The returned task only completes when
            // the root run ends.
            var execucao = aplicacao.Navegacao.RunAsync(aplicacao.Tela<PresenterBase<RootViewModel, Void, Void>>());

            aplicacao.Raiz.BtnSair.Execute(null);
            Assert.Contains("Deseja sair da aplicação?", aplicacao.Saida.ToString());
            // After refusing, the root run is still going.
            Assert.False(execucao.IsCompleted);

            aplicacao.Raiz.BtnSair.Execute(null);
            Assert.True(execucao.IsCompletedSuccessfully);
        }

        [Fact]
        public void CadaBotaoDaRaizAbreSuaTelaEFicaPressionadoEnquantoAberta()
        {
            using var aplicacao = new Aplicacao();
            var raiz = aplicacao.Raiz;

            aplicacao.AbrirEVoltar<SistemaPopUpViewModel>(raiz.BtnPopUpConfiguracaoSistema, null, () => raiz.ConfiguracaoEstadoBtnSistema);
            aplicacao.AbrirEVoltar<GpsPopUpViewModel>(raiz.BtnPopUpGps, null, () => raiz.ConfiguracaoEstadoBtnGps);
            aplicacao.AbrirEVoltar<DoseTeoricaViewModel>(raiz.BtnDoseTeorica, null, () => raiz.ConfiguracaoEstadoBtnDoseTeorica);
            // The same DoseTeorica screen is checked twice, once against the configuration button
            // state and once against the operation button state.
            aplicacao.AbrirEVoltar<DoseTeoricaViewModel>(raiz.BtnDoseTeorica, null, () => raiz.OperacaoEstadoBtnDoseTeorica);
            aplicacao.AbrirEVoltar<TesteDeCalibracaoSecaoViewModel>(raiz.BtnTesteCalibracao, null, () => raiz.ConfiguracaoEstadoBtnTesteCalibracao);
            aplicacao.AbrirEVoltar<TesteDeRpmMaximoSecaoViewModel>(raiz.BtnTesteRpmMaximo, null, () => raiz.ConfiguracaoEstadoBtnTesteRpmMaximo);
            aplicacao.AbrirEVoltar<AvaliarCalibracaoSecaoViewModel>(raiz.BtnAvaliarCalibracao, null, () => raiz.ConfiguracaoEstadoBtnAvaliarCalibracao);
            aplicacao.AbrirEVoltar<ConfigurarTanqueProdutoViewModel>(raiz.BtnTanqueDoProduto, null, () => raiz.ConfiguracaoEstadoBtnTanqueProduto);
            aplicacao.AbrirEVoltar<ControladorRootPopUpViewModel>(raiz.BtnControlador, null, () => raiz.ConfiguracaoEstadoBtnControlador);
            // The number passed to BtnMotores picks which motor button is tracked and ends up as
            // the pop-up's Produto.
            Assert.Equal(1, aplicacao.AbrirEVoltar<MotorRootPopUpViewModel>(raiz.BtnMotores, 1, () => raiz.ConfiguracaoEstadoBtnMotor1).Produto);
            Assert.Equal(2, aplicacao.AbrirEVoltar<MotorRootPopUpViewModel>(raiz.BtnMotores, 2, () => raiz.ConfiguracaoEstadoBtnMotor2).Produto);
            aplicacao.AbrirEVoltar<RootCortePopUpViewModel>(raiz.BtnCorte, null, () => raiz.ConfiguracaoEstadoBtnCorte);
            aplicacao.AbrirEVoltar<RootDiscoPopUpViewModel>(raiz.BtnDisco, null, () => raiz.ConfiguracaoEstadoBtnDisco);
            Assert.Equal(1, aplicacao.AbrirEVoltar<RootProdutoPopUpViewModel>(raiz.BtnProduto, 1, () => raiz.ConfiguracaoEstadoBtnProduto1).Produto);
            aplicacao.AbrirEVoltar<TanqueRootOperacaoPopUpViewModel>(raiz.BtnTanqueOperacao, null, () => raiz.OperacaoEstadoBtnTanque);
        }

        [Fact]
        public void ProdutoSemTelaSoEscreveOProdutoNoPopUp()
        {
            using var aplicacao = new Aplicacao();

            // Motor 3 and product 2 open nothing, since Topo stays null. Even so, each pop-up
            // instance still records the number it was given.
            aplicacao.Raiz.BtnMotores.Execute(3);
            aplicacao.Raiz.BtnProduto.Execute(2);

            Assert.Null(aplicacao.Topo);
            Assert.Equal(3, aplicacao.Tela<MotorRootPopUpViewModel>().Produto);
            Assert.Equal(2, aplicacao.Tela<RootProdutoPopUpViewModel>().Produto);
        }
    }
}
