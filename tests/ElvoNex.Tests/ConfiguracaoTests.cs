/*
 * Checks the configuration screens through the whole program built by Aplicacao, pressing commands
 * as a person would and reading the shared ControladorDoFertilViewModel and the top of the
 * navigation stack. Installation and product edit TipoControladorClone, which BtnConfirmar copies
 * to TipoControlador and BtnVoltar resets from it. The product screen also keeps cut and two
 * motors from being chosen together. Other tests follow value editors opened from the section and
 * dose screens, and ten value screens that must keep what was typed. Because screens are
 * singletons, a screen held from an earlier opening is the one on top after reopening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Core.Enums;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Avaliacao;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.ControladorDoFertil;
using ElvoNex.Core.ViewModel.Informacao;
using ElvoNex.Core.ViewModel.PopUp;
using Xunit;

namespace ElvoNex.Tests
{
    public class ConfiguracaoTests
    {
        /// <summary>
        /// Opens the installation screen from the root through the system pop-up. The screen is a
        /// singleton, so callers may keep the returned instance across later openings.
        /// </summary>
        private static ConfiguracaoDeInstalacaoViewModel AbrirInstalacao(Aplicacao aplicacao)
        {
            aplicacao.Raiz.BtnPopUpConfiguracaoSistema.Execute(null);
            aplicacao.Tela<SistemaPopUpViewModel>().BtnConfiguracaoDeInstalacao.Execute(null);
            return Assert.IsType<ConfiguracaoDeInstalacaoViewModel>(aplicacao.Topo);
        }

        /// <summary>
        /// Opens the product screen on top of installation; both stay on the stack, so backing out
        /// of the product returns to installation.
        /// </summary>
        private static ConfigurarProdutoViewModel AbrirProduto(Aplicacao aplicacao)
        {
            AbrirInstalacao(aplicacao).BtnConfigurarProduto.Execute(null);
            return Assert.IsType<ConfigurarProdutoViewModel>(aplicacao.Topo);
        }

        [Fact]
        public void InstalacaoEditaACopiaConfirmaEReverte()
        {
            using var aplicacao = new Aplicacao();
            var controlador = aplicacao.Tela<ControladorDoFertilViewModel>();
            var instalacao = AbrirInstalacao(aplicacao);

            instalacao.ConfiguracaoControleDiscoCheckBox = true;
            Assert.Equal(EstadosDoBotao.Normal, instalacao.ConfiguracaoControleDiscoPressionado);
            // Edits land in the clone: with disc and variable rate checked, it holds ComDisco |
            // TaxaVariada.
            instalacao.ControleTaxaVariada = true;
            Assert.Equal(TipoControlador.ComDisco | TipoControlador.TaxaVariada, controlador.TipoControladorClone);
            // The work sensor box only switches its configuration button: Desabilitado when
            // unchecked, Normal again when checked.
            instalacao.ConfiguracaoSensorTrabalhoCheckBox = false;
            Assert.Equal(EstadosDoBotao.Desabilitado, instalacao.ConfiguracaoSensorTrabalhoPressionado);
            instalacao.ConfiguracaoSensorTrabalhoCheckBox = true;
            Assert.Equal(EstadosDoBotao.Normal, instalacao.ConfiguracaoSensorTrabalhoPressionado);
            // Confirm copies the clone into TipoControlador and closes the installation screen and
            // the system pop-up together, leaving the root (Topo null).
            instalacao.BtnConfirmar.Execute(null);
            Assert.Null(aplicacao.Topo);
            Assert.Equal(TipoControlador.ComDisco | TipoControlador.TaxaVariada, controlador.TipoControlador);

            // Reopening yields the same singleton, so instalacao still refers to the screen now
            // open.
            AbrirInstalacao(aplicacao);
            instalacao.ControleTaxaVariada = false;
            // Clearing both boxes disables the disc button and leaves the clone at Nenhum, so each
            // box removes its own flag.
            instalacao.ConfiguracaoControleDiscoCheckBox = false;
            Assert.Equal(EstadosDoBotao.Desabilitado, instalacao.ConfiguracaoControleDiscoPressionado);
            Assert.Equal(TipoControlador.Nenhum, controlador.TipoControladorClone);
            // Back discards the edit: it closes to the root and resets the clone to the committed
            // ComDisco | TaxaVariada.
            instalacao.BtnVoltar.Execute(null);
            Assert.Null(aplicacao.Topo);
            Assert.Equal(controlador.TipoControlador, controlador.TipoControladorClone);

            AbrirInstalacao(aplicacao);
            // Sub-screens of installation return to it (depois = instalacao), whereas screens
            // opened from a pop-up return to the root.
            aplicacao.AbrirEVoltar<ConfigurarProdutoViewModel>(instalacao.BtnConfigurarProduto, null, () => instalacao.ConfiguracaoProdutoPressionado, instalacao);
            aplicacao.AbrirEVoltar<ConfigurarSensorDeTrabalhoViewModel>(instalacao.BtnConfigurarSensorDeTrabalho, null, () => instalacao.ConfiguracaoSensorTrabalhoPressionado, instalacao);
            aplicacao.AbrirEVoltar<ConfigurarControleDoDiscoDistribuicaoViewModel>(instalacao.BtnConfigurarDisco, null, () => instalacao.ConfiguracaoControleDiscoPressionado, instalacao);
            // After three round trips, installation is still open, so the system pop-up's
            // installation button stays Pressionado.
            Assert.Equal(EstadosDoBotao.Pressionado, aplicacao.Tela<SistemaPopUpViewModel>().ConfiguracaoEstadoBtnInstalacao);
        }

        [Fact]
        public void DesmarcarDepoisDeVoltarLimpaAFlagSemSubtrair()
        {
            using var aplicacao = new Aplicacao();
            var controlador = aplicacao.Tela<ControladorDoFertilViewModel>();
            var instalacao = AbrirInstalacao(aplicacao);
            instalacao.ConfiguracaoControleDiscoCheckBox = true;
            instalacao.ControleTaxaVariada = true;
            // BtnVoltar resets the clone to the committed type, and the boxes are then unchecked
            // on the reopened screen.
            instalacao.BtnVoltar.Execute(null);

            AbrirInstalacao(aplicacao);
            instalacao.ConfiguracaoControleDiscoCheckBox = false;
            instalacao.ControleTaxaVariada = false;

            // Ending at Nenhum means unchecking clears the boxes' bits rather than subtracting
            // flag values the reset clone may no longer hold.
            Assert.Equal(TipoControlador.Nenhum, controlador.TipoControladorClone);
        }

        [Fact]
        public void ProdutoMantemCorteEDoisMotoresExclusivos()
        {
            using var aplicacao = new Aplicacao();
            var controlador = aplicacao.Tela<ControladorDoFertilViewModel>();
            var produto = AbrirProduto(aplicacao);

            // Two sections mean two motors: the clone becomes exactly ComDoisMotores, with
            // QuantidadeDeMotores 2.
            produto.QuantidadeDeSecoesSelecionadas = 2;
            Assert.Equal(TipoControlador.ComDoisMotores, controlador.TipoControladorClone);
            Assert.Equal(2, produto.QuantidadeDeMotores);
            var avisos = new List<string>();
            // Collects the names of changed properties, to check that each side of the exclusive
            // pair notifies the other.
            produto.PropertyChanged += (_, aviso) => avisos.Add(aviso.PropertyName);
            // Entry 1 is a type with cut. Choosing it drops ComDoisMotores, returns to one motor
            // and also changes the section count.
            produto.TipoControladorSelecionado = produto.ListaTipoControlador[1];
            Assert.Equal(TipoControlador.ComCorte, controlador.TipoControladorClone);
            Assert.Equal(1, produto.QuantidadeDeMotores);
            Assert.Contains(nameof(produto.QuantidadeDeSecoesSelecionadas), avisos);
            Assert.Contains(nameof(produto.QuantidadeDeMotores), avisos);
            avisos.Clear();
            // Going back to two sections drops ComCorte again and notifies the selected type.
            produto.QuantidadeDeSecoesSelecionadas = 2;
            Assert.Equal(TipoControlador.ComDoisMotores, controlador.TipoControladorClone);
            Assert.Contains(nameof(produto.TipoControladorSelecionado), avisos);
            Assert.Contains(nameof(produto.QuantidadeDeMotores), avisos);
            // One section with no cut leaves neither flag, so the clone is Nenhum.
            produto.QuantidadeDeSecoesSelecionadas = 1;
            Assert.Equal(TipoControlador.Nenhum, controlador.TipoControladorClone);
            // Entry 0 undoes entry 1, so it is the type without cut.
            produto.TipoControladorSelecionado = produto.ListaTipoControlador[1];
            produto.TipoControladorSelecionado = produto.ListaTipoControlador[0];
            Assert.Equal(TipoControlador.Nenhum, controlador.TipoControladorClone);

            produto.QuantidadeDeSecoesSelecionadas = 2;
            // Confirm commits ComDoisMotores. The change to one section after reopening is then
            // thrown away by BtnVoltar, which returns to installation rather than the root.
            produto.BtnConfirmar.Execute(null);
            Assert.Equal(TipoControlador.ComDoisMotores, controlador.TipoControlador);
            produto = AbrirProduto(aplicacao);
            produto.QuantidadeDeSecoesSelecionadas = 1;
            produto.BtnVoltar.Execute(null);
            Assert.Equal(TipoControlador.ComDoisMotores, controlador.TipoControladorClone);
            Assert.IsType<ConfiguracaoDeInstalacaoViewModel>(aplicacao.Topo);

            produto = AbrirProduto(aplicacao);
            // Each of the product's four sub-screens returns to it. Installation's product button
            // stays Pressionado because the product screen remains open.
            aplicacao.AbrirEVoltar<ConfigurarTanqueProdutoViewModel>(produto.BtnConfigurarTanque, null, () => produto.TanquePressionado, produto);
            aplicacao.AbrirEVoltar<ConfigurarSecaoViewModel>(produto.BtnConfigurarSecao, null, () => produto.ConfiguracaoSecaoPressionado, produto);
            aplicacao.AbrirEVoltar<FaixaDeErroDaDoseViewModel>(produto.BtnConfigurarFaixaDeErroDose, null, () => produto.FaixaErroDosePressionado, produto);
            aplicacao.AbrirEVoltar<EnderecoDaEletronicaProdutoViewModel>(produto.BtnEnderecoDaEletronicaProduto, null, () => produto.EnderecoEletronicaPressionado, produto);
            Assert.Equal(EstadosDoBotao.Pressionado, aplicacao.Tela<ConfiguracaoDeInstalacaoViewModel>().ConfiguracaoProdutoPressionado);
        }

        [Fact]
        public void SecaoEditaLarguraEDistanciaNoEditor()
        {
            using var aplicacao = new Aplicacao();
            var produto = AbrirProduto(aplicacao);
            produto.BtnConfigurarSecao.Execute(null);
            var secao = Assert.IsType<ConfigurarSecaoViewModel>(aplicacao.Topo);

            // The width editor is a generic screen closed on object; opened from the section
            // screen, it starts at 10.
            secao.BtnTamanhoDasSecoes.Execute(null);
            var largura = Assert.IsType<TamanhoDasSecoesViewModel<object, object>>(aplicacao.Topo);
            Assert.Equal(10d, largura.ValorBindado);
            largura.ValorBindado = 12.5;
            // Confirm writes the edited 12.5 into NumTamanhoSecoes; a later back with 3 typed
            // leaves it at 12.5.
            largura.BtnConfirmar.Execute(null);
            Assert.Equal(12.5, secao.NumTamanhoSecoes);
            secao.BtnTamanhoDasSecoes.Execute(null);
            largura.ValorBindado = 3d;
            largura.BtnVoltar.Execute(null);
            Assert.Equal(12.5, secao.NumTamanhoSecoes);

            // Distance works the same way: it starts at 5, confirm writes 7, and a back without
            // edits keeps 7.
            secao.BtnDistanciaEntreGpsAplicacao.Execute(null);
            var distancia = Assert.IsType<DistanciaEntreGpsAplicacaoViewModel<object, object>>(aplicacao.Topo);
            Assert.Equal(5d, distancia.ValorBindado);
            distancia.ValorBindado = 7d;
            distancia.BtnConfirmar.Execute(null);
            Assert.Equal(7, secao.NumDistanciaGps);
            secao.BtnDistanciaEntreGpsAplicacao.Execute(null);
            distancia.BtnVoltar.Execute(null);
            Assert.Equal(7, secao.NumDistanciaGps);
            // Both editors return to the section screen, which stays open, so the product's
            // section button stays Pressionado.
            Assert.Same(secao, aplicacao.Topo);
            Assert.Equal(EstadosDoBotao.Pressionado, produto.ConfiguracaoSecaoPressionado);
        }

        [Fact]
        public void DoseMostraATaxaVariadaConfirmadaEAbreALarguraComZero()
        {
            using var aplicacao = new Aplicacao();
            var dose = aplicacao.Tela<DoseTeoricaViewModel>();
            // The dose screen reads the committed type, not the clone: false at first, true only
            // after installation confirmed TaxaVariada.
            aplicacao.Raiz.BtnDoseTeorica.Execute(null);
            Assert.False(dose.TaxaVariadaBoleano);
            // AbrirInstalacao starts from the root's buttons, so the dose screen is closed first.
            dose.BtnVoltar.Execute(null);

            var instalacao = AbrirInstalacao(aplicacao);
            instalacao.ControleTaxaVariada = true;
            instalacao.BtnConfirmar.Execute(null);
            aplicacao.Raiz.BtnDoseTeorica.Execute(null);
            Assert.True(dose.TaxaVariadaBoleano);

            dose.BtnTamanhoDasSecoes.Execute(null);
            // Opened from the dose screen, the width editor starts at 0, where the section screen
            // gave 10.
            Assert.Equal(0, Assert.IsType<TamanhoDasSecoesViewModel<object, object>>(aplicacao.Topo).ValorBindado);
            // Back returns to the dose screen, and the root's dose button stays Pressionado while
            // it is open.
            aplicacao.Voltar();
            Assert.Same(dose, aplicacao.Topo);
            Assert.Equal(EstadosDoBotao.Pressionado, aplicacao.Raiz.ConfiguracaoEstadoBtnDoseTeorica);
        }

        [Fact]
        public void TelasDeValoresGuardamOQueSeDigita()
        {
            using var aplicacao = new Aplicacao();
            var raiz = aplicacao.Raiz;
            var menuProduto = aplicacao.Tela<RootProdutoPopUpViewModel>();
            var produtoAvancado = aplicacao.Tela<ProdutoRootConfiguracaoAvancadaPopUpViewModel>();
            var motorAvancado = aplicacao.Tela<MotorConfiguracaoAvancadaPopUpViewModel>();
            var sistema = aplicacao.Tela<SistemaPopUpViewModel>();
            // Ten paths from the root to a value screen; BtnProduto takes product number 1 as its
            // parameter. Each path runs twice, the second time to reopen the same screen.
            var aberturas = new Action[]
            {
                () => raiz.BtnTanqueDoProduto.Execute(null),
                () => { raiz.BtnProduto.Execute(1); menuProduto.BtnConfiguracaoAvancada.Execute(null); produtoAvancado.BtnFaixaDeErro.Execute(null); },
                () => { raiz.BtnProduto.Execute(1); menuProduto.BtnConfiguracaoAvancada.Execute(null); produtoAvancado.BtnInerciaDoCorteDeSecao.Execute(null); },
                () => { raiz.BtnControlador.Execute(null); aplicacao.Tela<ControladorRootPopUpViewModel>().BtnConfiguracaoAvancada.Execute(null); motorAvancado.BtnPulsos.Execute(null); },
                () => { raiz.BtnControlador.Execute(null); aplicacao.Tela<ControladorRootPopUpViewModel>().BtnConfiguracaoAvancada.Execute(null); motorAvancado.BtnControle.Execute(null); },
                () => { raiz.BtnDisco.Execute(null); aplicacao.Tela<RootDiscoPopUpViewModel>().BtnControleDiscoDistribuicao.Execute(null); },
                () => { raiz.BtnPopUpConfiguracaoSistema.Execute(null); sistema.BtnConfiguracaoVelocidadeDeTrabalho.Execute(null); },
                () => { raiz.BtnProduto.Execute(1); menuProduto.BtnAvaliarCalibracao.Execute(null); },
                () => { raiz.BtnPopUpGps.Execute(null); aplicacao.Tela<GpsPopUpViewModel>().BtnInformacaoDoGps.Execute(null); },
                () => { raiz.BtnPopUpConfiguracaoSistema.Execute(null); sistema.BtnInformacaoDoSistema.Execute(null); },
            };
            // Expected count of float Num fields for each screen, by index. For example, index 4
            // (motor control) has nine fields, filled with 1.5 to 9.5. The last three have none,
            // so for them only opening, confirming and backing out are exercised.
            var valoresPorTela = new[] { 2, 2, 2, 1, 9, 1, 1, 0, 0, 0 };

            for (var indice = 0; indice < aberturas.Length; indice++)
            {
                aberturas[indice]();
                var tela = aplicacao.Topo;
                // Only float properties whose names start with Num count; fields of other types
                // are neither filled nor checked.
                var campos = tela.GetType().GetProperties().Where(campo => campo.Name.StartsWith("Num") && campo.PropertyType == typeof(float)).ToList();
                Assert.Equal(valoresPorTela[indice], campos.Count);
                // Each field gets 1.5 plus its position in this list, and the check reads
                // positions from the same list, so the order reflection returns properties in does
                // not matter.
                foreach (var campo in campos)
                    campo.SetValue(tela, 1.5f + campos.IndexOf(campo));
                ((System.Windows.Input.ICommand)tela.GetType().GetProperty("BtnConfirmar").GetValue(tela)).Execute(null);
                // Confirm keeps these screens open, unlike installation. Back then leaves the
                // root, even when the path went through pop-ups.
                Assert.Same(tela, aplicacao.Topo);
                aplicacao.Voltar();
                Assert.Null(aplicacao.Topo);

                // Reopening by the same path must give the same instance with the typed values
                // kept.
                aberturas[indice]();
                Assert.Same(tela, aplicacao.Topo);
                Assert.All(campos, campo => Assert.Equal(1.5f + campos.IndexOf(campo), campo.GetValue(tela)));
                aplicacao.Voltar();
            }
        }
    }
}
