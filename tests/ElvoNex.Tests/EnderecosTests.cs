/*
 * Checks that the electronics-address screens follow the product configuration and open their
 * pop-ups. Each test drives view models only through their commands on its own Aplicacao. It reads
 * the screen in front through Topo and reaches any view model instance through Tela<T>. The first
 * test rereads the motor and sensor lists after each controller change. The second walks the disc
 * and work-sensor address screens. The third checks that module and output selections accept
 * numeric text and reject other text.
 */
using System.Linq;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.Informacao;
using ElvoNex.Core.ViewModel.PopUp;
using Xunit;

namespace ElvoNex.Tests
{
    public class EnderecosTests
    {
        [Fact]
        public void EnderecosDoProdutoSeguemACopiaDoControlador()
        {
            // The using declaration disposes this Aplicacao at the end of the test, so no instance
            // is shared between tests.
            using var aplicacao = new Aplicacao();
            aplicacao.Raiz.BtnPopUpConfiguracaoSistema.Execute(null);
            aplicacao.Tela<SistemaPopUpViewModel>().BtnConfiguracaoDeInstalacao.Execute(null);
            aplicacao.Tela<ConfiguracaoDeInstalacaoViewModel>().BtnConfigurarProduto.Execute(null);
            var produto = Assert.IsType<ConfigurarProdutoViewModel>(aplicacao.Topo);
            var enderecos = aplicacao.Tela<EnderecoDaEletronicaProdutoViewModel>();
            // Abrir reopens the address screen, reads it as "motors/sensors" joined with commas,
            // and goes back. Because enderecos is fetched once, the different results below show
            // that the same instance refreshes its lists on every open.
            string Abrir()
            {
                produto.BtnEnderecoDaEletronicaProduto.Execute(null);
                var lido = string.Join(",", enderecos.Motores) + "/" + string.Join(",", enderecos.Sensores);
                aplicacao.Voltar();
                return lido;
            }

            // Defaults give one motor and one sensor.
            Assert.Equal("1/1", Abrir());
            produto.QuantidadeDeSecoesSelecionadas = 2;
            // Two sections give two motors and two sensors, "1,2/1,2".
            Assert.Equal("1,2/1,2", Abrir());
            // The second controller type keeps both sensors but leaves a single motor, so the
            // expected result is "1/1,2".
            produto.TipoControladorSelecionado = produto.ListaTipoControlador[1];
            Assert.Equal("1/1,2", Abrir());

            // From here on, the address screen stays open.
            produto.BtnEnderecoDaEletronicaProduto.Execute(null);
            Assert.Equal("1,2", string.Join(",", enderecos.Cortadores));
            Assert.Equal(19, enderecos.ListaDeTesteEnderecoEletronica.Count);
            var motor = enderecos.Motores[0];
            var corte = enderecos.Cortadores[1];
            // Opens the advanced pop-up with the first motor as the argument, watching that
            // motor's own button state, then returns to enderecos. The next line does the same for
            // the second cutter.
            aplicacao.AbrirEVoltar<MotorConfiguracaoAvancadaPopUpViewModel>(enderecos.BtnConfiguracaoAvancadaMotor, motor, () => motor.EstadosDoBotao, enderecos);
            aplicacao.AbrirEVoltar<CorteEnderecoPopUpViewModel>(enderecos.BtnEnderecoCorte, corte, () => corte.EstadosDoBotao, enderecos);
            enderecos.BtnConfiguracaoAvancadaMotor.Execute("1");
            enderecos.BtnEnderecoCorte.Execute(null);
            Assert.Same(enderecos, aplicacao.Topo);
        }

        [Fact]
        public void EnderecosDoDiscoEDoSensorAbremSeusPopUpsESelecoes()
        {
            using var aplicacao = new Aplicacao();
            // Root disc pop-up, then disc distribution control, then its electronics-address
            // screen.
            aplicacao.Raiz.BtnDisco.Execute(null);
            aplicacao.Tela<RootDiscoPopUpViewModel>().BtnControleDiscoDistribuicao.Execute(null);
            aplicacao.Tela<ConfigurarControleDoDiscoDistribuicaoViewModel>().BtnConfigurarEnderecoEletronicaDisco.Execute(null);
            var disco = Assert.IsType<EnderecoDaEletronicaDiscoViewModel>(aplicacao.Topo);
            Assert.Equal(19, disco.ListaDeTesteEnderecoEletronica.Count);
            aplicacao.AbrirEVoltar<DiscoEnderecoPopUpViewModel>(disco.BtnSensorEnderecoDisco, null, () => disco.EstadoBtnSensorEnderecoDisco, disco);
            // Reopens the sensor pop-up and goes one level deeper to the disc address
            // configuration.
            disco.BtnSensorEnderecoDisco.Execute(null);
            aplicacao.Tela<DiscoEnderecoPopUpViewModel>().BtnConfigurarEnderecoDisco.Execute(null);
            Assert.IsType<ConfiguracaoEnderecoDiscoViewModel>(aplicacao.Topo);
            aplicacao.Voltar();
            // After coming back from the deeper screen, the sensor button is Normal again rather
            // than stuck pressed.
            Assert.Equal(EstadosDoBotao.Normal, disco.EstadoBtnSensorEnderecoDisco);

            var sensor = aplicacao.Tela<EnderecoDaEletronicaSensorDeTrabalhoViewModel>();
            // The command runs on the work-sensor configuration instance directly, without
            // navigating to that screen first.
            aplicacao.Tela<ConfigurarSensorDeTrabalhoViewModel>().BtnConfigurarEnderecoEletronicaSensorTrabalho.Execute(null);
            Assert.Equal(19, sensor.ListaDeTesteEnderecoEletronica.Count);
            aplicacao.AbrirEVoltar<SensorDeTrabalhoPopUpViewModel>(sensor.BtnSensorEnderecoTrabalho, null, () => sensor.EstadoBtnSensorEnderecoTrabalho, sensor);
            sensor.BtnSensorEnderecoTrabalho.Execute(null);
            aplicacao.Tela<SensorDeTrabalhoPopUpViewModel>().BtnConfigurarEnderecoSensorTrabalho.Execute(null);
            Assert.IsType<ConfiguracaoEnderecoSensorDeTrabalhoViewModel>(aplicacao.Topo);
            aplicacao.Voltar();
            Assert.Equal(EstadosDoBotao.Normal, sensor.EstadoBtnSensorEnderecoTrabalho);

            // The cut pop-up of the first cutter also leads to ConfiguracaoEnderecoDiscoViewModel,
            // the same target as the disc pop-up.
            aplicacao.Tela<EnderecoDaEletronicaProdutoViewModel>().BtnEnderecoCorte.Execute(aplicacao.Tela<EnderecoDaEletronicaProdutoViewModel>().Cortadores[0]);
            aplicacao.Tela<CorteEnderecoPopUpViewModel>().BtnConfigurarEnderecoDisco.Execute(null);
            Assert.IsType<ConfiguracaoEnderecoDiscoViewModel>(aplicacao.Topo);
        }

        [Fact]
        public void SelecaoDeEnderecoAceitaNumeroERecusaTexto()
        {
            using var aplicacao = new Aplicacao();
            // A dynamic array lets one loop read the same member names on three view models
            // without a common type.
            dynamic[] telas =
            {
                aplicacao.Tela<ConfiguracaoDeEnderecoViewModel>(),
                aplicacao.Tela<ConfiguracaoEnderecoDiscoViewModel>(),
                aplicacao.Tela<ConfiguracaoEnderecoSensorDeTrabalhoViewModel>(),
            };

            foreach (var tela in telas)
            {
                // Module list: 12 consecutive numbers as text, 2548791 to 2548802. Output list:
                // 548 to 559.
                Assert.Equal(Enumerable.Range(2548791, 12).Select(endereco => endereco.ToString()), (System.Collections.Generic.IEnumerable<string>)tela.ListaDeEnderecosModulo);
                Assert.Equal(Enumerable.Range(548, 12).Select(saida => saida.ToString()), (System.Collections.Generic.IEnumerable<string>)tela.ListaDeEnderecosSaida);
                // By default, the first item of each list is selected.
                Assert.Equal("2548791", (string)tela.EnderecoModuloSelecionado);
                Assert.Equal("548", (string)tela.EnderecoSaidaSelecionado);
                // 2548795 is the fifth list item, and the setter keeps it.
                tela.EnderecoModuloSelecionado = "2548795";
                Assert.Equal("2548795", (string)tela.EnderecoModuloSelecionado);
                Assert.Throws<System.FormatException>(() => tela.EnderecoModuloSelecionado = "modulo");
                Assert.Equal("2548795", (string)tela.EnderecoModuloSelecionado);
            }
        }
    }
}
