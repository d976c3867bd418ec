/*
 * Runs an advanced-configuration popup for a product that offers two child screens: the dose error
 * range and the section-cut inertia. Each child command writes Produto into the child's view
 * model, sets its button to Pressionado, and pops this popup. It then runs the child modally, sets
 * the button back to Normal when that run's task completes, and finishes this popup with
 * Void.Value. Voltar only pops and finishes, and Confirmar completes immediately.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using PresenterBaseFaixaDeErro = Verion.Presentation.View.UseCase.PresenterBase<ElvoNex.Core.ViewModel.Configuracao.FaixaDeErroDaDoseViewModel, Verion.Void, Verion.Void>;
using PresenterBaseInercia = Verion.Presentation.View.UseCase.PresenterBase<ElvoNex.Core.ViewModel.Configuracao.InerciaDoCorteDeSecaoViewModel, Verion.Void, Verion.Void>;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class ProdutoRootConfiguracaoAvancadaPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnFaixaDeErro;
        private readonly SynchronizedCommand comandoBtnInerciaDoCorteDeSecao;

        /// <summary>
        /// Both child presenters are kept in get-only properties and reused on every press, so each
        /// opening sees the same view model instance.
        /// </summary>
        public ProdutoRootConfiguracaoAvancadaPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog,
                                                             PresenterBaseFaixaDeErro faixaDeErroDaDose, PresenterBaseInercia inerciaDoCorteDeSecao) : base(bus, messageDialog,
                                                                                                                                          navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.LockExecute, true);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.LockExecute, true);

            comandoBtnFaixaDeErro = new SynchronizedCommand(TaskBtnFaixaDeErro, SynchronizationBehavior.LockExecute, true);
            comandoBtnInerciaDoCorteDeSecao = new SynchronizedCommand(TaskBtnInerciaDoCorteDeSecao, SynchronizationBehavior.LockExecute, true);

            FaixaDeErroDaDose = faixaDeErroDaDose;
            InerciaDoCorteDeSecao = inerciaDoCorteDeSecao;
        }

        public PresenterBaseFaixaDeErro FaixaDeErroDaDose { get; }
        public PresenterBaseInercia InerciaDoCorteDeSecao { get; }

        /// <summary>
        /// The product passed to the chosen child. Notification fires only on a real change:
        /// setting 5 over 5 raises nothing, and 5 to 6 raises once.
        /// </summary>
        public int Produto
        {
            get => produto;
            set
            {
                if (produto == value)
                    return;

                produto = value;

                OnPropertyChanged();
            }
        }

        private int produto;

        /// <summary>
        /// Pressionado during the error-range navigation and Normal after it. The equality guard
        /// skips repeated notifications.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnFaixaDeErro
        {
            get => estadoBtnFaixaDeErro;
            set
            {
                if (estadoBtnFaixaDeErro == value)
                    return;

                estadoBtnFaixaDeErro = value;

                OnPropertyChanged();
            }
        }

        public EstadosDoBotao ConfiguracaoEstadoBtnInerciaDoCorteDeSecao
        {
            get => estadoBtnInerciaDoCorteDeSecao;
            set
            {
                if (estadoBtnInerciaDoCorteDeSecao == value)
                    return;

                estadoBtnInerciaDoCorteDeSecao = value;

                OnPropertyChanged();
            }
        }

        private EstadosDoBotao estadoBtnFaixaDeErro;
        private EstadosDoBotao estadoBtnInerciaDoCorteDeSecao;

        public ICommand BtnFaixaDeErro => comandoBtnFaixaDeErro;
        public ICommand BtnInerciaDoCorteDeSecao => comandoBtnInerciaDoCorteDeSecao;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;

        /// <summary>
        /// Opens the dose error range screen in place of this popup.
        /// </summary>
        private async Task TaskBtnFaixaDeErro()
        {
            // Must come before RunAsync so the child is shown with this popup's product.
            FaixaDeErroDaDose.ModeloApresentacao.Produto = Produto;

            ConfiguracaoEstadoBtnFaixaDeErro = EstadosDoBotao.Pressionado;
            // Popping first keeps this popup from staying under the modal child.
            await NavigationController.PopAsync().WithSync();

            await NavigationController.RunAsync(FaixaDeErroDaDose, NavigationAction.PushModal).WithSync();
            // Skipped if PopAsync or RunAsync throws, which also skips Finish and leaves the
            // button Pressionado.
            ConfiguracaoEstadoBtnFaixaDeErro = EstadosDoBotao.Normal;

            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Same order of steps for the inertia screen and its button state.
        /// </summary>
        private async Task TaskBtnInerciaDoCorteDeSecao()
        {
            InerciaDoCorteDeSecao.ModeloApresentacao.Produto = Produto;

            ConfiguracaoEstadoBtnInerciaDoCorteDeSecao = EstadosDoBotao.Pressionado;
            await NavigationController.PopAsync().WithSync();

            await NavigationController.RunAsync(InerciaDoCorteDeSecao, NavigationAction.PushModal).WithSync();
            ConfiguracaoEstadoBtnInerciaDoCorteDeSecao = EstadosDoBotao.Normal;

            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Does nothing. The popup closes only through Voltar or a child command.
        /// </summary>
        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pops and finishes without touching Produto or either button state.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
        }
    }
}
