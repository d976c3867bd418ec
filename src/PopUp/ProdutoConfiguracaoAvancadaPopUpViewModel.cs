/*
 * Runs an advanced-configuration popup for one product that sends the user to one of three child
 * screens: control, pulses or address. The constructor takes the three child presenters and builds
 * one command per button. Each child command copies Produto into the child's view model, marks its
 * button Pressionado, pops this popup, pushes the child modally, sets the button back to Normal
 * once that push task completes, and finishes this popup. Voltar pops and finishes without opening
 * anything, and Confirmar completes at once. Set Produto before a child command runs, because the
 * command reads it at that moment.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using PresenterBaseControle = Verion.Presentation.View.UseCase.PresenterBase<ElvoNex.Core.ViewModel.Configuracao.ConfiguracaoDeControleViewModel, Verion.Void, Verion.Void>;
using PresenterBasePulsos = Verion.Presentation.View.UseCase.PresenterBase<ElvoNex.Core.ViewModel.Configuracao.ConfiguracaoDePulsosViewModel, Verion.Void, Verion.Void>;
using PresenterBaseEndereco = Verion.Presentation.View.UseCase.PresenterBase<ElvoNex.Core.ViewModel.Configuracao.ConfiguracaoDeEnderecoViewModel, Verion.Void, Verion.Void>;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class ProdutoConfiguracaoAvancadaPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// The constructor creates the command fields once. The public ICommand properties return
        /// these same instances, so bindings always see the same objects.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfiguracaoDeControle;
        private readonly SynchronizedCommand comandoBtnConfiguracaoDePulsos;
        private readonly SynchronizedCommand comandoBtnConfiguracaoDeEndereco;

        /// <summary>
        /// The three injected presenters are kept for the life of the popup, and every press reuses
        /// them, so their view models are the same instances each time.
        /// </summary>
        public ProdutoConfiguracaoAvancadaPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog, PresenterBaseControle configuracaoDeControle,
                                                         PresenterBasePulsos configuracaoDePulsos, PresenterBaseEndereco configuracaoDeEndereco) : base(bus, messageDialog,
                                                                                                                                                        navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.LockExecute, true);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.LockExecute, true);

            comandoBtnConfiguracaoDeControle = new SynchronizedCommand(TaskBtnConfiguracaoDeControle, SynchronizationBehavior.LockExecute, true);
            comandoBtnConfiguracaoDeEndereco = new SynchronizedCommand(TaskBtnConfiguracaoDeEndereco, SynchronizationBehavior.LockExecute, true);
            comandoBtnConfiguracaoDePulsos = new SynchronizedCommand(TaskBtnConfiguracaoDePulsos, SynchronizationBehavior.LockExecute, true);

            ConfiguracaoDeControle = configuracaoDeControle;
            ConfiguracaoDePulsos = configuracaoDePulsos;
            ConfiguracaoDeEndereco = configuracaoDeEndereco;
        }

        public PresenterBaseControle ConfiguracaoDeControle { get; }
        public PresenterBasePulsos ConfiguracaoDePulsos { get; }
        public PresenterBaseEndereco ConfiguracaoDeEndereco { get; }

        /// <summary>
        /// The product value handed to whichever child screen is opened. The setter raises
        /// OnPropertyChanged only when the value changes: setting 3 twice in a row notifies once.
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
        /// Pressionado while the control navigation is in flight and Normal again after the child
        /// push task completes. The equality guard skips redundant notifications.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnControle
        {
            get => estadoBtnControle;
            set
            {
                if (estadoBtnControle == value)
                    return;

                estadoBtnControle = value;

                OnPropertyChanged();
            }
        }

        public EstadosDoBotao ConfiguracaoEstadoBtnPulsos
        {
            get => estadoBtnPulsos;
            set
            {
                if (estadoBtnPulsos == value)
                    return;

                estadoBtnPulsos = value;

                OnPropertyChanged();
            }
        }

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

        private EstadosDoBotao estadoBtnControle;
        private EstadosDoBotao estadoBtnPulsos;
        private EstadosDoBotao estadoBtnEndereco;

        public ICommand BtnConfiguracaoDeControle => comandoBtnConfiguracaoDeControle;
        public ICommand BtnConfiguracaoDePulsos => comandoBtnConfiguracaoDePulsos;
        public ICommand BtnConfiguracaoDeEndereco => comandoBtnConfiguracaoDeEndereco;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;

        /// <summary>
        /// Opens the control configuration screen in place of this popup.
        /// </summary>
        private async Task TaskBtnConfiguracaoDeControle()
        {
            // This is copied before navigation so the child view model already holds the product
            // when it is shown. If it were done after RunAsync, the child would be shown with the
            // previous value.
            ConfiguracaoDeControle.ModeloApresentacao.Produto = Produto;

            ConfiguracaoEstadoBtnControle = EstadosDoBotao.Pressionado;
            // This popup is popped before the child is pushed, so the child is not layered over
            // it.
            await NavigationController.PopAsync().WithSync();

            await NavigationController.RunAsync(ConfiguracaoDeControle, NavigationAction.PushModal).WithSync();
            // Reached only after RunAsync's task completes. If it throws, the button stays
            // Pressionado and Finish is skipped.
            ConfiguracaoEstadoBtnControle = EstadosDoBotao.Normal;

            // Ends this presentation with Void.Value because the popup returns no result.
            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Same sequence as the control command, using the pulses presenter and button state.
        /// </summary>
        private async Task TaskBtnConfiguracaoDePulsos()
        {
            ConfiguracaoDePulsos.ModeloApresentacao.Produto = Produto;

            ConfiguracaoEstadoBtnPulsos = EstadosDoBotao.Pressionado;
            await NavigationController.PopAsync().WithSync();

            await NavigationController.RunAsync(ConfiguracaoDePulsos, NavigationAction.PushModal).WithSync();
            ConfiguracaoEstadoBtnPulsos = EstadosDoBotao.Normal;

            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Same sequence, using the address presenter and button state.
        /// </summary>
        private async Task TaskBtnConfiguracaoDeEndereco()
        {
            ConfiguracaoDeEndereco.ModeloApresentacao.Produto = Produto;

            ConfiguracaoEstadoBtnEndereco = EstadosDoBotao.Pressionado;
            await NavigationController.PopAsync().WithSync();

            await NavigationController.RunAsync(ConfiguracaoDeEndereco, NavigationAction.PushModal).WithSync();
            ConfiguracaoEstadoBtnEndereco = EstadosDoBotao.Normal;

            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Does not navigate or finish. Only the child commands and Voltar close the popup.
        /// </summary>
        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pops and finishes, leaving Produto and every button state untouched.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
        }
    }
}
