/*
 * Backs a popup that offers two follow-on screens, advanced configuration and a section weight
 * test, each reached through an injected presenter. Pressing either button marks its state
 * Pressionado, pops this popup, runs the chosen presenter as a modal push, resets the state to
 * Normal and finishes with Void.Value. The two state properties raise change notifications, so a
 * bound view can show the pressed look while the modal run is awaited. The back command only pops
 * and finishes. The confirm command does nothing.
 */
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Teste;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class ControladorRootPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfiguracaoAvancada;
        private readonly SynchronizedCommand comandoBtnTesteDePeso;
        /// <summary>
        /// Per-button state. Each starts at the enum's default value until a command first sets it.
        /// </summary>
        private EstadosDoBotao configuracaoEstadoBtnConfiguracaoAvancada;
        private EstadosDoBotao configuracaoEstadoBtnTesteDePesoSecao;

        public ControladorRootPopUpViewModel(Bus bus,
                                             NavigationController navigationController,
                                             MessageDialog messageDialog,
                                             PresenterBase<MotorConfiguracaoAvancadaPopUpViewModel, Void, Void> motorConfiguracaoAvancadaPopUp,
                                             PresenterBase<TesteDePesoSecaoViewModel, Void, Void> testeDePesoSecao)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar);
            this.comandoBtnConfiguracaoAvancada = new SynchronizedCommand(this.TaskBtnConfiguracaoAvancada);
            this.comandoBtnTesteDePeso = new SynchronizedCommand(this.TaskBtnTesteDePeso);

            // Stored once here and reused on every press, so repeated presses run the same
            // presenter instances.
            this.MotorConfiguracaoAvancadaPopUp = motorConfiguracaoAvancadaPopUp;
            this.TesteDePesoSecao = testeDePesoSecao;
        }

        public PresenterBase<MotorConfiguracaoAvancadaPopUpViewModel, Void, Void> MotorConfiguracaoAvancadaPopUp { get; }

        public PresenterBase<TesteDePesoSecaoViewModel, Void, Void> TesteDePesoSecao { get; }

        public EstadosDoBotao ConfiguracaoEstadoBtnConfiguracaoAvancada
        {
            get => this.configuracaoEstadoBtnConfiguracaoAvancada;
            set
            {
                // Equality guard: assigning the current value, for example Normal when it is
                // already Normal, returns without raising PropertyChanged.
                if (this.configuracaoEstadoBtnConfiguracaoAvancada == value)
                {
                    return;
                }

                this.configuracaoEstadoBtnConfiguracaoAvancada = value;
                this.OnPropertyChanged(nameof(this.ConfiguracaoEstadoBtnConfiguracaoAvancada));
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnTesteDePesoSecao
        {
            get => this.configuracaoEstadoBtnTesteDePesoSecao;
            set
            {
                // Same guard as above: notification is raised only on a real change.
                if (this.configuracaoEstadoBtnTesteDePesoSecao == value)
                {
                    return;
                }

                this.configuracaoEstadoBtnTesteDePesoSecao = value;
                this.OnPropertyChanged(nameof(this.ConfiguracaoEstadoBtnTesteDePesoSecao));
            }
        }

        /// <summary>
        /// Declared without override, unlike BtnConfirmar and BtnVoltar, which replace base
        /// members.
        /// </summary>
        public ICommand BtnConfiguracaoAvancada => this.comandoBtnConfiguracaoAvancada;
        public ICommand BtnTesteDePeso => this.comandoBtnTesteDePeso;

        public override ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public override ICommand BtnVoltar => this.comandoBtnVoltar;

        private async Task TaskBtnConfiguracaoAvancada()
        {
            // Set before any awaited navigation, so the pressed state holds for the whole sequence
            // below.
            this.ConfiguracaoEstadoBtnConfiguracaoAvancada = EstadosDoBotao.Pressionado;
            await this.NavigationController.PopAsync().WithSync();
            await this.NavigationController
                .RunAsync(this.MotorConfiguracaoAvancadaPopUp, NavigationAction.PushModal)
                .WithSync();
            // Reached only after RunAsync's task completes. If the pop or the modal run throws,
            // this reset and Finish are skipped and the state stays Pressionado.
            this.ConfiguracaoEstadoBtnConfiguracaoAvancada = EstadosDoBotao.Normal;
            await this.Finish(Void.Value).WithSync();
        }
        private async Task TaskBtnTesteDePeso()
        {
            // Same sequence as TaskBtnConfiguracaoAvancada, but it drives
            // ConfiguracaoEstadoBtnTesteDePesoSecao and runs TesteDePesoSecao instead.
            this.ConfiguracaoEstadoBtnTesteDePesoSecao = EstadosDoBotao.Pressionado;
            await this.NavigationController.PopAsync().WithSync();
            await this.NavigationController
                .RunAsync(this.TesteDePesoSecao, NavigationAction.PushModal)
                .WithSync();
            this.ConfiguracaoEstadoBtnTesteDePesoSecao = EstadosDoBotao.Normal;
            await this.Finish(Void.Value).WithSync();
        }
        /// <summary>
        /// Completes immediately without popping or finishing.
        /// </summary>
        private Task TaskBtnConfirmar() => Task.CompletedTask;

        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(Void.Value).WithSync();
        }
    }
}
