/*
 * Exercises the calibration, maximum-RPM, weight and tank-fill test screens, where a progress bar
 * runs in the background after a warning pop-up is confirmed. The info button opens the warning
 * and marks the test button pressed. Confirming starts the run; BtnVoltar on the warning leaves it
 * unstarted. Pressing the info button during a run stops it. The tests poll with Aplicacao.Esperar
 * until the background work reaches a state, then check progress and button states. Progress is
 * compared within a 99.9–100.1 range, not for exact equality.
 */
using System.Collections.Concurrent;
using System.Linq;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.PopUp;
using ElvoNex.Core.ViewModel.Teste;
using Xunit;

namespace ElvoNex.Tests
{
    public class EnsaiosTests
    {
        [Fact]
        public void CalibracaoCorreAteCemParaNoBotaoENaoCorreSemConfirmacao()
        {
            using var aplicacao = new Aplicacao();
            aplicacao.Raiz.BtnTesteCalibracao.Execute(null);
            var teste = Assert.IsType<TesteDeCalibracaoSecaoViewModel>(aplicacao.Topo);

            teste.BtnImagemInformacao.Execute(null);
            var aviso = Assert.IsType<AvisoTesteCalibracaoPopUpViewModel>(aplicacao.Topo);
            // While the warning is open, the calibrate button is already Pressionado.
            Assert.Equal(EstadosDoBotao.Pressionado, teste.CalibrarPressionado);
            aviso.AvisoVolumeColetadoNaoInformadoPopUp.Execute(null);
            Assert.Same(teste, aplicacao.Topo);
            // Confirming returns to the test screen and disables the button for the length of the
            // run.
            Assert.Equal(EstadosDoBotao.Desabilitado, teste.CalibrarPressionado);
            // The button going back to Normal marks the end of the run, which finishes at about
            // 100.
            Aplicacao.Esperar(() => teste.CalibrarPressionado == EstadosDoBotao.Normal);
            Assert.InRange(teste.BarraDeProgressoValorAtual, 99.9, 100.1);

            teste.BtnImagemInformacao.Execute(null);
            aviso.AvisoVolumeColetadoNaoInformadoPopUp.Execute(null);
            // The first run left the bar at 100, so waiting for it to fall below 50 confirms that
            // the new run has reset it and is under way. The next press then stops it at once.
            Aplicacao.Esperar(() => teste.BarraDeProgressoValorAtual < 50);
            teste.BtnImagemInformacao.Execute(null);
            Assert.Equal(EstadosDoBotao.Normal, teste.CalibrarPressionado);

            // Backing out of the warning leaves the button Pressionado. Pressing the info button
            // again only clears it: the screen stays on top and no warning is opened.
            teste.BtnImagemInformacao.Execute(null);
            aviso.BtnVoltar.Execute(null);
            Assert.Same(teste, aplicacao.Topo);
            Assert.Equal(EstadosDoBotao.Pressionado, teste.CalibrarPressionado);
            teste.BtnImagemInformacao.Execute(null);
            Assert.Equal(EstadosDoBotao.Normal, teste.CalibrarPressionado);
            Assert.Same(teste, aplicacao.Topo);
        }

        [Fact]
        public void RpmMaximoParaNoBotaoEAbreAEstimativaDeOleo()
        {
            using var aplicacao = new Aplicacao();
            aplicacao.Raiz.BtnTesteRpmMaximo.Execute(null);
            var teste = Assert.IsType<TesteDeRpmMaximoSecaoViewModel>(aplicacao.Topo);

            teste.BtnImagemInformacao.Execute(null);
            var aviso = Assert.IsType<AvisoTesteRpmPopUpViewModel>(aplicacao.Topo);
            Assert.Equal(EstadosDoBotao.Pressionado, teste.TestePressionado);
            aviso.AvisoVolumeColetadoNaoInformadoPopUp.Execute(null);
            Assert.Equal(EstadosDoBotao.Desabilitado, teste.TestePressionado);
            // Waiting until progress passes 1 ensures that the run has really started before it is
            // stopped.
            Aplicacao.Esperar(() => teste.BarraDeProgressoValorAtual > 1);
            teste.BtnImagemInformacao.Execute(null);
            Assert.Equal(EstadosDoBotao.Normal, teste.TestePressionado);

            teste.BtnImagemInformacao.Execute(null);
            aviso.BtnVoltar.Execute(null);
            Assert.Equal(EstadosDoBotao.Pressionado, teste.TestePressionado);

            // The oil-flow estimate opens from the RPM test screen and returns to it. The root RPM
            // button stays Pressionado because the test screen is still open.
            aplicacao.AbrirEVoltar<EstimarVazaoOleoViewModel>(teste.BtnConfigurarEstimarVazaoOleo, null, () => teste.EstimaVazaoOleoPressionado, teste);
            Assert.Equal(EstadosDoBotao.Pressionado, aplicacao.Raiz.ConfiguracaoEstadoBtnTesteRpmMaximo);
        }

        [Fact]
        public void PesoEnchePosConfirmacaoEFicaNaTelaDeQualquerForma()
        {
            using var aplicacao = new Aplicacao();
            // The controller pop-up is fetched before it is opened, so its button state can be
            // read afterwards.
            var controlador = aplicacao.Tela<ControladorRootPopUpViewModel>();
            aplicacao.Raiz.BtnControlador.Execute(null);
            controlador.BtnTesteDePeso.Execute(null);
            var teste = Assert.IsType<TesteDePesoSecaoViewModel>(aplicacao.Topo);

            teste.BtnImagemInformacao.Execute(null);
            var aviso = Assert.IsType<AvisoTesteDePesoPopUpViewModel>(aplicacao.Topo);
            // The fill flag is false while the warning is shown. After BtnVoltar it is true again
            // and the bar stays at 0, so no fill ran.
            Assert.False(teste.IsTaskEncherTanqueNaoProcessando);
            aviso.BtnVoltar.Execute(null);
            Assert.Equal(0, teste.BarraDeProgressoValorAtual);
            Assert.True(teste.IsTaskEncherTanqueNaoProcessando);
            Assert.Equal(EstadosDoBotao.Pressionado, controlador.ConfiguracaoEstadoBtnTesteDePesoSecao);

            teste.BtnImagemInformacao.Execute(null);
            aviso.AvisoVolumeColetadoNaoInformadoPopUp.Execute(null);
            // Confirming runs the fill until the flag returns to true, with the bar at about 100
            // and the test button back to Normal.
            Aplicacao.Esperar(() => teste.IsTaskEncherTanqueNaoProcessando);
            Assert.InRange(teste.BarraDeProgressoValorAtual, 99.9, 100.1);
            Assert.Equal(EstadosDoBotao.Normal, teste.TestePressionado);
        }

        [Fact]
        public void EncherTanqueLevaABarraAteCem()
        {
            using var aplicacao = new Aplicacao();
            aplicacao.Raiz.BtnTanqueOperacao.Execute(null);
            aplicacao.Tela<TanqueRootOperacaoPopUpViewModel>().BtnEncherTanque.Execute(null);
            var tanque = Assert.IsType<EncherTanqueViewModel>(aplicacao.Topo);

            // Records a (flag, bar) pair on every property change. The queue is concurrent so the
            // handler can enqueue from whichever thread raises PropertyChanged.
            var vistos = new ConcurrentQueue<(bool, double)>();
            tanque.PropertyChanged += (_, _) => vistos.Enqueue((tanque.IsTaskEncherTanqueNaoProcessando, tanque.BarraDeProgressoValorAtual));

            tanque.BtnCompletarTanque.Execute(null);
            Aplicacao.Esperar(() => tanque.IsTaskEncherTanqueNaoProcessando);
            // The first event clears the flag before the bar moves, and the second shows the first
            // step of 0.1.
            Assert.Equal((false, 0), vistos.First());
            Assert.Equal((false, 0.1), vistos.ElementAt(1));
            // The last event with the flag still false has the bar at about 100. The very last
            // event sets the flag, so the bar is full before the fill reports that it is done.
            Assert.InRange(vistos.Last(visto => !visto.Item1).Item2, 99.9, 100.1);
            Assert.True(vistos.Last().Item1);
        }
    }
}
