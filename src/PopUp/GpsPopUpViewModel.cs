/*
 * Backs a GPS popup whose one follow-on action opens the GPS information screen through an
 * injected presenter. That action marks the button Pressionado, pops this popup, runs the
 * presenter as a modal push, then resets the button to Normal and finishes with Void.Value.
 * ConfiguracaoEstadoBtnInformacaoGps raises a change notification on every real change, so a bound
 * view can show the pressed state during the awaited navigation. The back command pops and
 * finishes. The confirm command does nothing.
 */
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Informacao;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class GpsPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnInformacaoDoGps;
        /// <summary>
        /// Starts at the enum default and is written only by TaskBtnInformacaoDoGps.
        /// </summary>
        private EstadosDoBotao configuracaoEstadoBtnInformacaoGps;

        public GpsPopUpViewModel(Bus bus,
                                           NavigationController navigationController,
                                           MessageDialog messageDialog,
                                           PresenterBase<InformacaoDoGpsViewModel, Void, Void> informacaoDoGps)
                                           : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar);
            this.comandoBtnInformacaoDoGps = new SynchronizedCommand(this.TaskBtnInformacaoDoGps);

            this.InformacaoDoGps = informacaoDoGps;
        }

        public PresenterBase<InformacaoDoGpsViewModel, Void, Void> InformacaoDoGps { get; }

        public EstadosDoBotao ConfiguracaoEstadoBtnInformacaoGps
        {
            get => this.configuracaoEstadoBtnInformacaoGps;
            set
            {
                // Skips notification when the value is unchanged: setting Pressionado twice in a
                // row raises PropertyChanged once.
                if (this.configuracaoEstadoBtnInformacaoGps == value)
                {
                    return;
                }

                this.configuracaoEstadoBtnInformacaoGps = value;
                this.OnPropertyChanged(nameof(this.ConfiguracaoEstadoBtnInformacaoGps));
            }
        }
        public ICommand BtnInformacaoDoGps => this.comandoBtnInformacaoDoGps;

        public override ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public override ICommand BtnVoltar => this.comandoBtnVoltar;

        private async Task TaskBtnInformacaoDoGps()
        {
            this.ConfiguracaoEstadoBtnInformacaoGps = EstadosDoBotao.Pressionado;
            await this.NavigationController.PopAsync().WithSync();
            await this.NavigationController
                .RunAsync(this.InformacaoDoGps, NavigationAction.PushModal)
                .WithSync();
            // Runs only after RunAsync's task completes. A throw from the pop or the modal run
            // leaves the state at Pressionado and skips Finish.
            this.ConfiguracaoEstadoBtnInformacaoGps = EstadosDoBotao.Normal;
            await this.Finish(Void.Value).WithSync();
        }
        /// <summary>
        /// Completes at once, with no pop and no Finish.
        /// </summary>
        private Task TaskBtnConfirmar() => Task.CompletedTask;

        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(Void.Value).WithSync();
        }
    }
}
