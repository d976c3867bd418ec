/*
 * Backs a pop-up that leads to three sub-screens (control, pulses, address), each reached through
 * an injected presenter. Produto is held here and copied into the chosen presenter's model before
 * navigating. Each sub-screen command runs the same steps: copy Produto, mark its button
 * Pressionado, pop the current page, run the target presenter with ResetAndPush, set the button
 * back to Normal, and finish this model with Void.Value. The back command only pops and finishes,
 * and the confirm command completes without doing anything.
 */
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Configuracao;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class MotorConfiguracaoAvancadaPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// Each command wraps one of the private Task methods below, and the view binds to it
        /// through the matching Btn property.
        /// </summary>
        public MotorConfiguracaoAvancadaPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog,
            PresenterBase<ConfiguracaoDeControleViewModel, Void, Void> configuracaoDeControle, PresenterBase<ConfiguracaoDePulsosViewModel, Void, Void> configuracaoDePulsos,
            PresenterBase<ConfiguracaoDeEnderecoViewModel, Void, Void> configuracaoDeEndereco) : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnControle = new SynchronizedCommand(TaskBtnControle);
            comandoBtnPulsos = new SynchronizedCommand(TaskBtnPulsos);
            comandoBtnEndereco = new SynchronizedCommand(TaskBtnEndereco);

            ConfiguracaoDeControle = configuracaoDeControle;
            ConfiguracaoDePulsos = configuracaoDePulsos;
            ConfiguracaoDeEndereco = configuracaoDeEndereco;
        }

        /// <summary>
        /// These presenter instances are kept for the model's lifetime, so every navigation reuses
        /// them and overwrites their model's Produto.
        /// </summary>
        public PresenterBase<ConfiguracaoDeControleViewModel, Void, Void> ConfiguracaoDeControle { get; }
        public PresenterBase<ConfiguracaoDePulsosViewModel, Void, Void> ConfiguracaoDePulsos { get; }
        public PresenterBase<ConfiguracaoDeEnderecoViewModel, Void, Void> ConfiguracaoDeEndereco { get; }

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnControle;
        private readonly SynchronizedCommand comandoBtnPulsos;
        private readonly SynchronizedCommand comandoBtnEndereco;

        private int produto;
        /// <summary>
        /// Product value passed on to whichever sub-screen is opened. Assigning the value it
        /// already holds, for example 3 when it is 3, returns early and raises no PropertyChanged.
        /// </summary>
        public int Produto
        {
            get => produto;
            set
            {
                if (produto == value) return;

                produto = value;
                OnPropertyChanged(nameof(Produto));
            }
        }

        /// <summary>
        /// Visual state of the control button: Pressionado while its navigation is in progress,
        /// Normal otherwise. The pulses and address states below follow the same rule.
        /// </summary>
        private EstadosDoBotao configuracaoEstadoBtnControle;
        public EstadosDoBotao ConfiguracaoEstadoBtnControle
        {
            get => configuracaoEstadoBtnControle;
            set
            {
                if (configuracaoEstadoBtnControle == value) return;

                configuracaoEstadoBtnControle = value;
                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnControle));
            }
        }

        private EstadosDoBotao configuracaoEstadoBtnPulsos;
        public EstadosDoBotao ConfiguracaoEstadoBtnPulsos
        {
            get => configuracaoEstadoBtnPulsos;
            set
            {
                if (configuracaoEstadoBtnPulsos == value) return;

                configuracaoEstadoBtnPulsos = value;
                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnPulsos));
            }
        }

        private EstadosDoBotao configuracaoEstadoBtnEndereco;
        public EstadosDoBotao ConfiguracaoEstadoBtnEndereco
        {
            get => configuracaoEstadoBtnEndereco;
            set
            {
                if (configuracaoEstadoBtnEndereco == value) return;

                configuracaoEstadoBtnEndereco = value;
                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnEndereco));
            }
        }

        public ICommand BtnControle => comandoBtnControle;
        public ICommand BtnPulsos => comandoBtnPulsos;
        public ICommand BtnEndereco => comandoBtnEndereco;
        /// <summary>
        /// Overrides the base model's confirm and back bindings with this pop-up's own commands.
        /// </summary>
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;

        async System.Threading.Tasks.Task TaskBtnControle()
        {
            // Must happen before RunAsync so the target model already holds the product when its
            // screen is shown.
            ConfiguracaoDeControle.ModeloApresentacao.Produto = Produto;
            ConfiguracaoEstadoBtnControle = EstadosDoBotao.Pressionado;

            // The pop-up is popped first, then the target is run with ResetAndPush. Swapping these
            // two calls would change what gets popped.
            await NavigationController.PopAsync().WithSync();
            await NavigationController.RunAsync(ConfiguracaoDeControle, NavigationAction.ResetAndPush).WithSync();

            // Runs only after the RunAsync task completes. If PopAsync or RunAsync throws, the
            // button stays Pressionado and Finish is never reached.
            ConfiguracaoEstadoBtnControle = EstadosDoBotao.Normal;
            await Finish(Void.Value).WithSync();
        }

        async System.Threading.Tasks.Task TaskBtnPulsos()
        {
            // Same sequence as TaskBtnControle, aimed at the pulses presenter.
            ConfiguracaoDePulsos.ModeloApresentacao.Produto = Produto;
            ConfiguracaoEstadoBtnPulsos = EstadosDoBotao.Pressionado;

            await NavigationController.PopAsync().WithSync();
            await NavigationController.RunAsync(ConfiguracaoDePulsos, NavigationAction.ResetAndPush).WithSync();

            ConfiguracaoEstadoBtnPulsos = EstadosDoBotao.Normal;
            await Finish(Void.Value).WithSync();
        }

        async System.Threading.Tasks.Task TaskBtnEndereco()
        {
            // Same sequence as TaskBtnControle, aimed at the address presenter.
            ConfiguracaoDeEndereco.ModeloApresentacao.Produto = Produto;
            ConfiguracaoEstadoBtnEndereco = EstadosDoBotao.Pressionado;

            await NavigationController.PopAsync().WithSync();
            await NavigationController.RunAsync(ConfiguracaoDeEndereco, NavigationAction.ResetAndPush).WithSync();

            ConfiguracaoEstadoBtnEndereco = EstadosDoBotao.Normal;
            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Returns an already completed task, so invoking confirm changes no state and does not
        /// navigate.
        /// </summary>
        System.Threading.Tasks.Task TaskBtnConfirmar()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        async System.Threading.Tasks.Task TaskBtnVoltar()
        {
            // Back closes the pop-up and finishes the model without passing Produto anywhere or
            // touching any button state.
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }
    }
}
