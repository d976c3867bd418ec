/*
 * Tests that drive the screen view models through the Aplicacao harness, which starts each test on
 * Raiz and shows whichever screen is on top in Topo. Each test executes button commands and checks
 * the type of the screen that ends up on Topo. AbrirEVoltar is given a command, a null parameter,
 * a getter for a button state and the screen that opened it, and it returns the opened screen.
 * Each test also reads button-state properties to confirm that a button stays marked Pressionado
 * after its screen has been used.
 */
using System;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Avaliacao;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.Informacao;
using ElvoNex.Core.ViewModel.PopUp;
using ElvoNex.Core.ViewModel.Teste;
using Xunit;

namespace ElvoNex.Tests
{
    public class TelasTests
    {
        [Fact]
        public void VazaoDeOleoEscolheMotorRecusaTextoEAbreOsAvisos()
        {
            // The harness is disposed by using var when each test ends.
            using var aplicacao = new Aplicacao();
            aplicacao.Raiz.BtnTesteRpmMaximo.Execute(null);
            aplicacao.Tela<TesteDeRpmMaximoSecaoViewModel>().BtnConfigurarEstimarVazaoOleo.Execute(null);
            var oleo = Assert.IsType<EstimarVazaoOleoViewModel>(aplicacao.Topo);

            // The motor list has four entries, and the last one, "100", is already selected when
            // the screen opens.
            Assert.Equal(new[] { "32", "50", "80", "100" }, oleo.ListaDeMotorHidraulico);
            Assert.Equal("100", oleo.MotorHidraulicoSelecionado);
            oleo.MotorHidraulicoSelecionado = "50";
            Assert.Equal("50", oleo.MotorHidraulicoSelecionado);
            // The setter parses the text as a number, so "cinquenta" throws FormatException before
            // anything is stored, and the earlier choice of "50" remains.
            Assert.Throws<FormatException>(() => oleo.MotorHidraulicoSelecionado = "cinquenta");
            Assert.Equal("50", oleo.MotorHidraulicoSelecionado);

            aplicacao.AbrirEVoltar<AvisoVazaoDeOleoValorRpmPopUpViewModel>(oleo.BtnImagemInformacaoValorRpm, null, () => oleo.InforValorRpmPressionado, oleo);
            aplicacao.AbrirEVoltar<AvisoVazaoDeOleoCilindradaPopUpViewModel>(oleo.BtnImagemInformacaoCilindrada, null, () => oleo.InforCilindradaPressionado, oleo);
            aplicacao.AbrirEVoltar<AvisoVazaoDeOleoVazaoPopUpViewModel>(oleo.BtnImagemInformacaoVazao, null, () => oleo.InforVazaoPressionado, oleo);
            // The section screen's estimate button stays Pressionado after the oil screen and its
            // three notices have been closed.
            Assert.Equal(EstadosDoBotao.Pressionado, aplicacao.Tela<TesteDeRpmMaximoSecaoViewModel>().EstimaVazaoOleoPressionado);
        }

        [Fact]
        public void SensorEVelocidadeDeTrabalhoAbremSuasTelas()
        {
            using var aplicacao = new Aplicacao();
            // The popup instance is taken before the root command opens it and is used afterward,
            // so the test relies on Tela returning the same object that the command shows.
            var sistema = aplicacao.Tela<SistemaPopUpViewModel>();
            aplicacao.Raiz.BtnPopUpConfiguracaoSistema.Execute(null);
            sistema.BtnConfiguracaoSensorDeTrabalho.Execute(null);
            var sensor = Assert.IsType<ConfigurarSensorDeTrabalhoViewModel>(aplicacao.Topo);

            // Power is a toggle, and two presses bring AplicacaoLigada back to false.
            sensor.BtnSensorPower.Execute(null);
            Assert.True(sensor.AplicacaoLigada);
            sensor.BtnSensorPower.Execute(null);
            Assert.False(sensor.AplicacaoLigada);
            aplicacao.AbrirEVoltar<EnderecoDaEletronicaSensorDeTrabalhoViewModel>(sensor.BtnConfigurarEnderecoEletronicaSensorTrabalho, null, () => sensor.EnderecoEletronicaPressionado, sensor);
            aplicacao.AbrirEVoltar<AvisoDeSensorTrabalhoPopUpViewModel>(sensor.BtnImagemInformacao, null, () => sensor.InformacaoPressionado, sensor);
            Assert.Equal(EstadosDoBotao.Pressionado, sistema.ConfiguracaoEstadoBtnSensorTrabalho);
            // The sensor screen is closed before the system popup is reopened from Raiz for the
            // second part.
            aplicacao.Voltar();

            aplicacao.Raiz.BtnPopUpConfiguracaoSistema.Execute(null);
            sistema.BtnConfiguracaoVelocidadeDeTrabalho.Execute(null);
            var velocidade = Assert.IsType<ConfigurarVelocidadeDeTrabalhoViewModel>(aplicacao.Topo);
            velocidade.BtnImagemInformacao.Execute(null);
            Assert.IsType<AvisoDeVelocidadeTrabalhoPopUpViewModel>(aplicacao.Topo);
            aplicacao.Voltar();
            // Assert.Same checks that going back returns the existing speed screen rather than a
            // new one.
            Assert.Same(velocidade, aplicacao.Topo);
            Assert.Equal(EstadosDoBotao.Pressionado, sistema.ConfiguracaoEstadoBtnVelocidadeTrabalho);
        }

        [Fact]
        public void AvaliarCalibracaoDaSecaoAbreCadaTelaPorCima()
        {
            using var aplicacao = new Aplicacao();
            aplicacao.Raiz.BtnAvaliarCalibracao.Execute(null);
            var avaliar = Assert.IsType<AvaliarCalibracaoSecaoViewModel>(aplicacao.Topo);

            aplicacao.AbrirEVoltar<TesteDeCalibracaoSecaoViewModel>(avaliar.BtnTesteDeCalibracaoSecao, null, () => avaliar.ConfiguracaoEstadoBtnTesteDeCalibracaoSecao, avaliar);
            aplicacao.AbrirEVoltar<TesteDeRpmMaximoSecaoViewModel>(avaliar.BtnTesteDeRpmMaximoSecao, null, () => avaliar.ConfiguracaoEstadoBtnTesteDeRpmMaximoSecao, avaliar);
            aplicacao.AbrirEVoltar<ConfigurarVelocidadeDeTrabalhoViewModel>(avaliar.BtnConfigurarVelocidadeDeTrabalho, null, () => avaliar.ConfiguracaoEstadoBtnVelocidadeDeTrabalho, avaliar);
            aplicacao.AbrirEVoltar<DoseTeoricaViewModel>(avaliar.BtnDoseTeorica, null, () => avaliar.ConfiguracaoEstadoBtnDoseTeorica, avaliar);
            var largura = aplicacao.AbrirEVoltar<TamanhoDasSecoesViewModel<object, object>>(avaliar.BtnTamanhoDasSecoes, null, () => avaliar.ConfiguracaoEstadoBtnTamanhoDasSecoes, avaliar);
            // The section-size screen, opened with object type arguments, starts with ValorBindado
            // at 0.
            Assert.Equal(0, largura.ValorBindado);
            Assert.Equal(EstadosDoBotao.Pressionado, aplicacao.Raiz.ConfiguracaoEstadoBtnAvaliarCalibracao);
        }
    }
}
