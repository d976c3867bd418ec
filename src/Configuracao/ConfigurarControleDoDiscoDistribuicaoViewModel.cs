/*
 * Backs a screen for the distribution disc control that can open a separate screen for the disc
 * electronics address. Opening that screen sets a button state to pressed, awaits the run of the
 * injected presenter, then sets the state back to normal, so the view can show the button held
 * while the sub-screen is up. Each property setter notifies only on a real change. Back pops this
 * screen and finishes its run.
 */
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Informacao;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.Configuracao
{
    public class ConfigurarControleDoDiscoDistribuicaoViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfigurarEnderecoEletronicaDisco;
        /// <summary>
        /// Bound to the address button's look: Pressionado only while the address sub-screen runs,
        /// Normal before and after.
        /// </summary>
        private EstadosDoBotao enderecoEletronicaPressionado;
        private float numConfigurarControleDisco;

        public ConfigurarControleDoDiscoDistribuicaoViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog,
            PresenterBase<EnderecoDaEletronicaDiscoViewModel, Void, Void> enderecoDaEletronica)
                : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            // Each button gets its own command object wrapping one private task method.
            comandoBtnConfigurarEnderecoEletronicaDisco = new SynchronizedCommand(TaskBtnConfigurarEnderecoEletronicaDisco);
            // The same presenter instance is kept and run again on every press of the address
            // button.
            EnderecoDaEletronica = enderecoDaEletronica;
        }

        public PresenterBase<EnderecoDaEletronicaDiscoViewModel, Void, Void> EnderecoDaEletronica { get; }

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

        public float NumConfigurarControleDisco
        {
            get => numConfigurarControleDisco;
            set
            {
                // Exact float comparison: only a value that differs in any bit raises a change
                // notification.
                if (numConfigurarControleDisco == value)
                {
                    return;
                }

                numConfigurarControleDisco = value;
                OnPropertyChanged(nameof(NumConfigurarControleDisco));
            }
        }

        public override ICommand BtnConfirmar => comandoBtnConfirmar;

        public override ICommand BtnVoltar => comandoBtnVoltar;

        public ICommand BtnConfigurarEnderecoEletronicaDisco => comandoBtnConfigurarEnderecoEletronicaDisco;

        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pops this screen first, then completes its run with the empty Void result; nothing is
        /// saved on the way out.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// The pressed state is set before the await so the view shows it for the whole time the
        /// sub-screen runs; it returns to Normal only after that run completes.
        /// </summary>
        private async Task TaskBtnConfigurarEnderecoEletronicaDisco()
        {
            EnderecoEletronicaPressionado = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync(EnderecoDaEletronica).WithSync();

            EnderecoEletronicaPressionado = EstadosDoBotao.Normal;
        }
    }
}
