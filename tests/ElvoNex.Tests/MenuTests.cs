/*
 * Checks navigation from each root pop-up menu to its screens. AbrirEVoltar opens a screen through
 * a command, reads the state of the button that opened it, goes back, and returns the opened view
 * model. Choosing a pop-up item closes the pop-up: Topo is null once the screens are closed. That
 * is why the root button runs again before every item. The motor and product tests check that the
 * number given to BtnMotores or BtnProduto reaches each screen's Produto, including screens
 * reached through the advanced pop-ups.
 */
using ElvoNex.Core.ViewModel.Avaliacao;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.Informacao;
using ElvoNex.Core.ViewModel.PopUp;
using ElvoNex.Core.ViewModel.Teste;
using Xunit;

namespace ElvoNex.Tests
{
    public class MenuTests
    {
        [Fact]
        public void SistemaFechaOMenuEAbreCadaTela()
        {
            using var aplicacao = new Aplicacao();
            var raiz = aplicacao.Raiz;
            // A single SistemaPopUpViewModel instance is reused across every reopening of the
            // system menu.
            var sistema = aplicacao.Tela<SistemaPopUpViewModel>();

            raiz.BtnPopUpConfiguracaoSistema.Execute(null);
            // Each call names the pop-up's own button-state property for the screen being opened,
            // so each item tracks its own state.
            aplicacao.AbrirEVoltar<ConfiguracaoDeInstalacaoViewModel>(sistema.BtnConfiguracaoDeInstalacao, null, () => sistema.ConfiguracaoEstadoBtnInstalacao);
            raiz.BtnPopUpConfiguracaoSistema.Execute(null);
            aplicacao.AbrirEVoltar<ConfigurarSensorDeTrabalhoViewModel>(sistema.BtnConfiguracaoSensorDeTrabalho, null, () => sistema.ConfiguracaoEstadoBtnSensorTrabalho);
            raiz.BtnPopUpConfiguracaoSistema.Execute(null);
            aplicacao.AbrirEVoltar<ConfigurarVelocidadeDeTrabalhoViewModel>(sistema.BtnConfiguracaoVelocidadeDeTrabalho, null, () => sistema.ConfiguracaoEstadoBtnVelocidadeTrabalho);
            raiz.BtnPopUpConfiguracaoSistema.Execute(null);
            aplicacao.AbrirEVoltar<InformacaoDoSistemaViewModel>(sistema.BtnInformacaoDoSistema, null, () => sistema.ConfiguracaoEstadoBtnInformacaoSistema);

            Assert.Null(aplicacao.Topo);
            // With everything closed, the root system button is back to Normal.
            Assert.Equal(Core.Estados.EstadosDoBotao.Normal, raiz.ConfiguracaoEstadoBtnSistema);
        }

        [Fact]
        public void MenusDaRaizAbremSuasTelas()
        {
            using var aplicacao = new Aplicacao();
            var raiz = aplicacao.Raiz;
            // All pop-up instances are fetched up front, and each is the one that the matching
            // root button later opens.
            var gps = aplicacao.Tela<GpsPopUpViewModel>();
            var controlador = aplicacao.Tela<ControladorRootPopUpViewModel>();
            var tanque = aplicacao.Tela<TanqueRootOperacaoPopUpViewModel>();
            var corte = aplicacao.Tela<RootCortePopUpViewModel>();
            var disco = aplicacao.Tela<RootDiscoPopUpViewModel>();

            raiz.BtnPopUpGps.Execute(null);
            aplicacao.AbrirEVoltar<InformacaoDoGpsViewModel>(gps.BtnInformacaoDoGps, null, () => gps.ConfiguracaoEstadoBtnInformacaoGps);
            raiz.BtnControlador.Execute(null);
            aplicacao.AbrirEVoltar<MotorConfiguracaoAvancadaPopUpViewModel>(controlador.BtnConfiguracaoAvancada, null, () => controlador.ConfiguracaoEstadoBtnConfiguracaoAvancada);
            raiz.BtnControlador.Execute(null);
            aplicacao.AbrirEVoltar<TesteDePesoSecaoViewModel>(controlador.BtnTesteDePeso, null, () => controlador.ConfiguracaoEstadoBtnTesteDePesoSecao);
            raiz.BtnTanqueOperacao.Execute(null);
            aplicacao.AbrirEVoltar<EncherTanqueViewModel>(tanque.BtnEncherTanque, null, () => tanque.OperacaoBtnEstadoEncherTanque);
            raiz.BtnCorte.Execute(null);
            aplicacao.AbrirEVoltar<EnderecoDaEletronicaProdutoViewModel>(corte.BtnEndereco, null, () => corte.ConfiguracaoEstadoBtnEndereco);

            // Unlike the other items, the disc control screen stays under the address screen.
            // AbrirEVoltar therefore gets controleDoDisco as the screen to come back to, and the
            // root disc button stays Pressionado while it is open.
            raiz.BtnDisco.Execute(null);
            disco.BtnControleDiscoDistribuicao.Execute(null);
            var controleDoDisco = Assert.IsType<ConfigurarControleDoDiscoDistribuicaoViewModel>(aplicacao.Topo);
            aplicacao.AbrirEVoltar<EnderecoDaEletronicaDiscoViewModel>(controleDoDisco.BtnConfigurarEnderecoEletronicaDisco, null, () => controleDoDisco.EnderecoEletronicaPressionado, controleDoDisco);
            Assert.Equal(Core.Estados.EstadosDoBotao.Pressionado, raiz.ConfiguracaoEstadoBtnDisco);
            // Closes the disc control screen, so the pop-up can be reopened from the root.
            aplicacao.Voltar();
            raiz.BtnDisco.Execute(null);
            // The disc pop-up's control configuration button leads to
            // ConfiguracaoEnderecoDiscoViewModel.
            disco.BtnConfiguracaoDeControle.Execute(null);
            Assert.IsType<ConfiguracaoEnderecoDiscoViewModel>(aplicacao.Topo);
            aplicacao.Voltar();

            Assert.Null(aplicacao.Topo);
            // Once all screens are closed, the root disc button returns to Normal.
            Assert.Equal(Core.Estados.EstadosDoBotao.Normal, raiz.ConfiguracaoEstadoBtnDisco);
        }

        [Fact]
        public void MotorRootPassaOProdutoEAbreOAlvoSozinho()
        {
            using var aplicacao = new Aplicacao();
            var raiz = aplicacao.Raiz;
            var motor = aplicacao.Tela<MotorRootPopUpViewModel>();
            var avancada = aplicacao.Tela<MotorConfiguracaoAvancadaPopUpViewModel>();

            // Executing with 2 selects motor 2. Each screen opened from the motor pop-up carries
            // Produto 2.
            raiz.BtnMotores.Execute(2);
            Assert.Equal(2, aplicacao.AbrirEVoltar<TesteDeCalibracaoSecaoViewModel>(motor.BtnTesteCalibracao, null, () => motor.ConfiguracaoEstadoBtnTesteCalibracao).Produto);
            raiz.BtnMotores.Execute(2);
            Assert.Equal(2, aplicacao.AbrirEVoltar<TesteDeRpmMaximoSecaoViewModel>(motor.BtnTesteRpmMaximo, null, () => motor.ConfiguracaoEstadoBtnTesteRpmMaximo).Produto);
            raiz.BtnMotores.Execute(2);
            Assert.Equal(2, aplicacao.AbrirEVoltar<AvaliarCalibracaoSecaoViewModel>(motor.BtnAvaliarCalibracao, null, () => motor.ConfiguracaoEstadoBtnAvaliarCalibracao).Produto);
            raiz.BtnMotores.Execute(2);
            Assert.Equal(2, aplicacao.AbrirEVoltar<TesteDePesoSecaoViewModel>(motor.BtnTesteDePesoSecao, null, () => motor.ConfiguracaoEstadoBtnTesteDePeso).Produto);

            raiz.BtnMotores.Execute(2);
            // The advanced pop-up opens on top of the motor pop-up and takes Produto 2 from it. It
            // then passes the number on to the control, pulse and address screens.
            motor.BtnConfiguracaoAvancada.Execute(null);
            Assert.Equal(2, avancada.Produto);
            Assert.Equal(2, aplicacao.AbrirEVoltar<ConfiguracaoDeControleViewModel>(avancada.BtnControle, null, () => avancada.ConfiguracaoEstadoBtnControle).Produto);
            raiz.BtnMotores.Execute(2);
            motor.BtnConfiguracaoAvancada.Execute(null);
            Assert.Equal(2, aplicacao.AbrirEVoltar<ConfiguracaoDePulsosViewModel>(avancada.BtnPulsos, null, () => avancada.ConfiguracaoEstadoBtnPulsos).Produto);
            raiz.BtnMotores.Execute(2);
            motor.BtnConfiguracaoAvancada.Execute(null);
            Assert.Equal(2, aplicacao.AbrirEVoltar<ConfiguracaoDeEnderecoViewModel>(avancada.BtnEndereco, null, () => avancada.ConfiguracaoEstadoBtnEndereco).Produto);

            // The motor-2 button reads Normal after the last screen is closed.
            Assert.Equal(Core.Estados.EstadosDoBotao.Normal, raiz.ConfiguracaoEstadoBtnMotor2);
        }

        [Fact]
        public void RootProdutoPassaOProdutoAdiante()
        {
            using var aplicacao = new Aplicacao();
            var raiz = aplicacao.Raiz;
            var produto = aplicacao.Tela<RootProdutoPopUpViewModel>();
            var avancada = aplicacao.Tela<ProdutoRootConfiguracaoAvancadaPopUpViewModel>();

            // Same pattern for product 1: the root passes the number to the product pop-up, which
            // passes it on.
            raiz.BtnProduto.Execute(1);
            Assert.Equal(1, aplicacao.AbrirEVoltar<AvaliarCalibracaoProdutoViewModel>(produto.BtnAvaliarCalibracao, null, () => produto.ConfiguracaoEstadoBtnAvaliarCalibracao).Produto);
            raiz.BtnProduto.Execute(1);
            Assert.Equal(1, aplicacao.AbrirEVoltar<ConfigurarTanqueProdutoViewModel>(produto.BtnConfigurarTanque, null, () => produto.ConfiguracaoEstadoBtnConfigurarTanque).Produto);

            raiz.BtnProduto.Execute(1);
            // The product advanced pop-up receives Produto 1 before any of its items is chosen.
            produto.BtnConfiguracaoAvancada.Execute(null);
            Assert.Equal(1, avancada.Produto);
            Assert.Equal(1, aplicacao.AbrirEVoltar<FaixaDeErroDaDoseViewModel>(avancada.BtnFaixaDeErro, null, () => avancada.ConfiguracaoEstadoBtnFaixaDeErro).Produto);
            raiz.BtnProduto.Execute(1);
            produto.BtnConfiguracaoAvancada.Execute(null);
            Assert.Equal(1, aplicacao.AbrirEVoltar<InerciaDoCorteDeSecaoViewModel>(avancada.BtnInerciaDoCorteDeSecao, null, () => avancada.ConfiguracaoEstadoBtnInerciaDoCorteDeSecao).Produto);

            Assert.Null(aplicacao.Topo);
            // Both the stack and the product-1 root button are cleared at the end.
            Assert.Equal(Core.Estados.EstadosDoBotao.Normal, raiz.ConfiguracaoEstadoBtnProduto1);
        }
    }
}
