/*
 * Backs the product configuration screen, which edits the controller type flags on a shared
 * ControladorDoFertilViewModel and opens four sub-screens for tank, sections, dose error range and
 * product electronics address. Edits go only to TipoControladorClone; Confirm copies the clone
 * into TipoControlador and Back copies TipoControlador over the clone, so leaving by either button
 * brings the two back in step. The section count and controller type shown on screen are both
 * derived from the ComDoisMotores and ComCorte flags of the clone, and choosing one can clear the
 * other's flag. Each sub-screen button shows a pressed state while its screen runs.
 */
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.ControladorDoFertil;
using ElvoNex.Core.ViewModel.Informacao;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.Configuracao
{
    public class ConfigurarProdutoViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;

        private readonly SynchronizedCommand comandoBtnVoltar;

        private readonly SynchronizedCommand comandoBtnConfigurarTanque;

        private readonly SynchronizedCommand comandoBtnConfigurarSecao;

        private readonly SynchronizedCommand comandoBtnConfigurarFaixaDeErroDose;

        private readonly SynchronizedCommand comandoBtnEnderecoDaEletronicaProduto;

        /// <summary>
        /// Shared with other screens; every derived property below reads its clone flags through
        /// this reference, so it must be set before any of them is read.
        /// </summary>
        private ControladorDoFertilViewModel controladorDoFertilViewModel;

        private EstadosDoBotao tanquePressionado;

        private EstadosDoBotao configuracaoSecaoPressionado;

        private EstadosDoBotao faixaErroDosePressionado;

        private EstadosDoBotao enderecoEletronicaPressionado;

        /// <summary>
        /// Plain notifying int with no other use in this class.
        /// </summary>
        private int testeDeImplementacao;

        public ConfigurarProdutoViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog,
            PresenterBase<ConfigurarTanqueProdutoViewModel, Void, Void> configurarTanqueProduto,
            PresenterBase<ConfigurarSecaoViewModel, Void, Void> configurarSecao,
            PresenterBase<FaixaDeErroDaDoseViewModel, Void, Void> faixaDeErroDaDose,
            PresenterBase<EnderecoDaEletronicaProdutoViewModel, Void, Void> enderecoDaEletronicaProduto,
            ControladorDoFertilViewModel controladorDoFertilViewModel)
                : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnConfigurarTanque = new SynchronizedCommand(TaskBtnConfigurarTanque);
            comandoBtnConfigurarSecao = new SynchronizedCommand(TaskBtnConfigurarSecao);
            comandoBtnConfigurarFaixaDeErroDose = new SynchronizedCommand(TaskBtnConfigurarFaixaDeErroDose);
            comandoBtnEnderecoDaEletronicaProduto = new SynchronizedCommand(TaskBtnEnderecoDaEletronicaProduto);
            ConfigurarTanqueProduto = configurarTanqueProduto;
            ConfigurarSecao = configurarSecao;
            FaixaDeErroDaDose = faixaDeErroDaDose;
            EnderecoDaEletronicaProduto = enderecoDaEletronicaProduto;
            TesteDeImplementacao = 123;
            // Assigned through the property, so the derived properties are notified once the field
            // is filled.
            ControladorDoFertilViewModel = controladorDoFertilViewModel;

            // Entries 1 and 2 are exactly the values QuantidadeDeSecoesSelecionadas can return, so
            // the view always finds a matching item.
            ListaQuantidadeDeSecoes =
            [
                1,
                2,
            ];

            // Order matters: the TipoControladorSelecionado getter maps ComCorte set to index 1
            // and unset to index 0, and its setter tests against index 0.
            ListaTipoControlador =
            [
                "Distribuidor A Lanço",
                "Distribuidor A Lanço Com Corte",
            ];
        }

        public ControladorDoFertilViewModel ControladorDoFertilViewModel
        {
            get => controladorDoFertilViewModel;
            set 
            { 
                if (controladorDoFertilViewModel == value)
                {
                    return;
                }

                controladorDoFertilViewModel = value;
                // The three derived properties read through this reference, so a new instance
                // means new values for each of them.
                OnPropertyChanged(nameof(QuantidadeDeMotores));
                OnPropertyChanged(nameof(QuantidadeDeSecoesSelecionadas));
                OnPropertyChanged(nameof(TipoControladorSelecionado));
                OnPropertyChanged(nameof(ControladorDoFertilViewModel));
            }
        }

        public PresenterBase<ConfigurarTanqueProdutoViewModel, Void, Void> ConfigurarTanqueProduto { get; }

        public PresenterBase<ConfigurarSecaoViewModel, Void, Void> ConfigurarSecao { get; }

        public PresenterBase<FaixaDeErroDaDoseViewModel, Void, Void> FaixaDeErroDaDose { get; }

        public PresenterBase<EnderecoDaEletronicaProdutoViewModel, Void, Void> EnderecoDaEletronicaProduto { get; }

        public ObservableCollection<string> ListaTipoControlador { get; }

        public ObservableCollection<byte> ListaQuantidadeDeSecoes { get; }

        public EstadosDoBotao TanquePressionado
        {
            get => tanquePressionado;
            set
            {
                if (tanquePressionado == value)
                {
                    return;
                }

                tanquePressionado = value;
                OnPropertyChanged(nameof(TanquePressionado));
            }
        }

        public EstadosDoBotao ConfiguracaoSecaoPressionado
        {
            get => configuracaoSecaoPressionado;
            set
            {
                if (configuracaoSecaoPressionado == value)
                {
                    return;
                }

                configuracaoSecaoPressionado = value;
                OnPropertyChanged(nameof(ConfiguracaoSecaoPressionado));
            }
        }

        public EstadosDoBotao FaixaErroDosePressionado
        {
            get => faixaErroDosePressionado;
            set
            {
                if (faixaErroDosePressionado == value)
                {
                    return;
                }

                faixaErroDosePressionado = value;
                OnPropertyChanged(nameof(FaixaErroDosePressionado));
            }
        }

        public EstadosDoBotao EnderecoEletronicaPressionado
        {
            get => enderecoEletronicaPressionado;
            set
            {
                if (enderecoEletronicaPressionado == value)
                {
                    return;
                }

                enderecoEletronicaPressionado = value;
                OnPropertyChanged(nameof(EnderecoEletronicaPressionado));
            }
        }

        public override ICommand BtnConfirmar => comandoBtnConfirmar;

        public override ICommand BtnVoltar => comandoBtnVoltar;

        public ICommand BtnConfigurarTanque => comandoBtnConfigurarTanque;

        public ICommand BtnConfigurarSecao => comandoBtnConfigurarSecao;

        public ICommand BtnConfigurarFaixaDeErroDose => comandoBtnConfigurarFaixaDeErroDose;

        public ICommand BtnEnderecoDaEletronicaProduto => comandoBtnEnderecoDaEletronicaProduto;

        public int TesteDeImplementacao
        {
            get => testeDeImplementacao;
            set 
            { 
                if (testeDeImplementacao == value)
                {
                    return;
                }

                testeDeImplementacao = value;
                OnPropertyChanged(nameof(TesteDeImplementacao));
            }
        }

        /// <summary>
        /// Reads the same flag as QuantidadeDeSecoesSelecionadas, so the two always agree: with
        /// ComDoisMotores set both are 2, otherwise both are 1.
        /// </summary>
        public byte QuantidadeDeMotores => ControladorDoFertilViewModel.TipoControladorClone.HasFlag(Enums.TipoControlador.ComDoisMotores) ? (byte)2 : (byte)1;

        public byte QuantidadeDeSecoesSelecionadas
        {
            get => ControladorDoFertilViewModel.TipoControladorClone.HasFlag(Enums.TipoControlador.ComDoisMotores) ? (byte)2 : (byte)1;
            set
            {
                // Stops a repeat of the current value from touching the flags; when 1 is then
                // chosen, the getter was returning 2, so ComDoisMotores is set and the subtraction
                // below clears exactly that bit.
                if (QuantidadeDeSecoesSelecionadas == value)
                {
                    return;
                }

                // Choosing two sections turns on two motors and turns off the cut option, so these
                // setters never leave ComDoisMotores and ComCorte set together.
                if (value == 2)
                {
                    // A bitwise OR, so the flag is added without disturbing any other flags.
                    ControladorDoFertilViewModel.TipoControladorClone |= Enums.TipoControlador.ComDoisMotores;

                    // Subtracting a flag's value only clears it when the bit is set, which is why
                    // this subtraction is guarded.
                    if (ControladorDoFertilViewModel.TipoControladorClone.HasFlag(Enums.TipoControlador.ComCorte))
                    {
                        ControladorDoFertilViewModel.TipoControladorClone -= Enums.TipoControlador.ComCorte;
                    }
                }
                else
                {
                    // ComDoisMotores = 4
                    ControladorDoFertilViewModel.TipoControladorClone -= Enums.TipoControlador.ComDoisMotores;
                }

                // The motor count reads the same flag, and ComCorte may have been cleared too.
                OnPropertyChanged(nameof(QuantidadeDeSecoesSelecionadas));
                OnPropertyChanged(nameof(QuantidadeDeMotores));
                OnPropertyChanged(nameof(TipoControladorSelecionado));
            }
        }

        public string TipoControladorSelecionado
        {
            // With ComCorte set the text is the second list entry, otherwise the first, whatever
            // the other flags hold.
            get => ControladorDoFertilViewModel.TipoControladorClone.HasFlag(Enums.TipoControlador.ComCorte) ? ListaTipoControlador[1] : ListaTipoControlador[0];
            set
            { 
                // Ordinal check against the current text, so selecting the entry already shown
                // changes nothing.
                if (string.Equals(TipoControladorSelecionado, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                // When the current text is the second entry, ComCorte is set, so the subtraction
                // below removes just that bit.
                if (string.Equals(value, ListaTipoControlador[0], System.StringComparison.OrdinalIgnoreCase))
                {
                    // ComCorte = 1
                    ControladorDoFertilViewModel.TipoControladorClone -= Enums.TipoControlador.ComCorte;
                }
                else
                {
                    // The cut option and two motors are kept exclusive here too: turning on
                    // ComCorte clears ComDoisMotores if it was set.
                    ControladorDoFertilViewModel.TipoControladorClone |= Enums.TipoControlador.ComCorte;

                    if (ControladorDoFertilViewModel.TipoControladorClone.HasFlag(Enums.TipoControlador.ComDoisMotores))
                    {
                        ControladorDoFertilViewModel.TipoControladorClone -= Enums.TipoControlador.ComDoisMotores;
                    }
                }

                // ComDoisMotores may have just changed, so the section and motor counts are
                // notified too.
                OnPropertyChanged(nameof(TipoControladorSelecionado));
                OnPropertyChanged(nameof(QuantidadeDeSecoesSelecionadas));
                OnPropertyChanged(nameof(QuantidadeDeMotores));
            }
        }

        /// <summary>
        /// Only awaits the base start-up; this class resets the clone only in Confirm and Back, not
        /// when a run starts.
        /// </summary>
        protected override async Task OnRunStarting(Void input)
        {
            await base.OnRunStarting(input).WithSync();
        }

        private async Task TaskBtnConfirmar()
        {
            // Commits the edited flags to the shared model before leaving; popping first would not
            // change the copy, but it must happen before Finish completes the run.
            ControladorDoFertilViewModel.TipoControlador = ControladorDoFertilViewModel.TipoControladorClone;

            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            // Discards edits by overwriting the clone with the committed value, so reopening the
            // screen starts from the last confirmed type.
            ControladorDoFertilViewModel.TipoControladorClone = ControladorDoFertilViewModel.TipoControlador;

            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
        }

        private async Task TaskBtnConfigurarTanque()
        {
            // Each sub-screen button follows the same pattern: it shows pressed while the
            // sub-screen runs, then returns to normal and leaves this screen open for Confirm or
            // Back.
            TanquePressionado = EstadosDoBotao.Pressionado;

            // The await holds until the tank screen's run completes; only then does the button go
            // back to Normal.
            await NavigationController.RunAsync(ConfigurarTanqueProduto).WithSync();

            TanquePressionado = EstadosDoBotao.Normal;
        }

        private async Task TaskBtnConfigurarSecao()
        {
            ConfiguracaoSecaoPressionado = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync(ConfigurarSecao).WithSync();

            ConfiguracaoSecaoPressionado = EstadosDoBotao.Normal;
        }

        private async Task TaskBtnConfigurarFaixaDeErroDose()
        {
            FaixaErroDosePressionado = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync(FaixaDeErroDaDose).WithSync();

            FaixaErroDosePressionado = EstadosDoBotao.Normal;
        }

        private async Task TaskBtnEnderecoDaEletronicaProduto()
        {
            EnderecoEletronicaPressionado = EstadosDoBotao.Pressionado;

            // Same pressed, run, normal sequence as the other sub-screen buttons, here for the
            // product electronics address screen.
            await NavigationController.RunAsync(EnderecoDaEletronicaProduto).WithSync();
            
            EnderecoEletronicaPressionado = EstadosDoBotao.Normal;
        }
    }
}
