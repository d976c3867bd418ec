/*
 * Runs a popup with a single route, the electronics address screen, plus back and confirm buttons.
 * Pressing the address button marks it Pressionado, pops this popup and pushes the address
 * presenter modally. It then sets the button back to Normal when that task completes and finishes
 * the popup. Unlike the product popups, it holds no product value and passes nothing to the child.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Configuracao;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using PresenterBaseEndereco = Verion.Presentation.View.UseCase.PresenterBase<ElvoNex.Core.ViewModel.Informacao.EnderecoDaEletronicaProdutoViewModel, Verion.Void, Verion.Void>;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class RootCortePopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnEndereco;

        /// <summary>
        /// The injected address presenter is stored once and reused every time the address button
        /// is pressed.
        /// </summary>
        public RootCortePopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog,
                                       PresenterBaseEndereco enderecoDaEletronicaProduto) :
            base(bus, messageDialog, navigationController)
        {
            EnderecoDaEletronicaProduto = enderecoDaEletronicaProduto;
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.LockExecute, true);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.LockExecute, true);
            comandoBtnEndereco = new SynchronizedCommand(TaskBtnEndereco, SynchronizationBehavior.LockExecute, true);
        }

        public PresenterBaseEndereco EnderecoDaEletronicaProduto { get; }

        /// <summary>
        /// The setter notifies only when the value changes, so assigning the current state raises
        /// nothing.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnEndereco
        {
            get => estadoBtnEndereco;
            set
            {
                if (estadoBtnEndereco == value)
                    return;

                estadoBtnEndereco = value;

                OnPropertyChanged();
            }
        }

        private EstadosDoBotao estadoBtnEndereco;

        public ICommand BtnEndereco => comandoBtnEndereco;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;

        /// <summary>
        /// Pops before pushing so the address screen replaces this popup. If either navigation step
        /// throws, the button stays Pressionado and Finish is skipped.
        /// </summary>
        private async Task TaskBtnEndereco()
        {
            ConfiguracaoEstadoBtnEndereco = EstadosDoBotao.Pressionado;
            await NavigationController.PopAsync().WithSync();

            await NavigationController.RunAsync(EnderecoDaEletronicaProduto, NavigationAction.PushModal).WithSync();
            ConfiguracaoEstadoBtnEndereco = EstadosDoBotao.Normal;

            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Completes at once without navigating or finishing.
        /// </summary>
        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pops and then finishes without opening any child.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
        }
    }
}
