/*
 * Backs a popup that leads to the disc address configuration screen through an injected presenter.
 * Its configure command pops this popup, runs that presenter as a modal push, and finishes with
 * Void.Value once the modal run's task completes. The back command pops and finishes. The confirm
 * command does nothing.
 */
using ElvoNex.Core.ViewModel.Configuracao;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class CorteEnderecoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfigurarEnderecoDisco;

        public CorteEnderecoPopUpViewModel(Bus bus,
                                           NavigationController navigationController,
                                           MessageDialog messageDialog,
                                           PresenterBase<ConfiguracaoEnderecoDiscoViewModel, Void, Void> configuracaoEnderecoDisco)
                                           : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar);
            this.comandoBtnConfigurarEnderecoDisco = new SynchronizedCommand(this.TaskBtnConfigurarEnderecoDisco);

            // Kept for the lifetime of the view model and reused on every press of the configure
            // button.
            this.ConfiguracaoEnderecoDisco = configuracaoEnderecoDisco;
        }

        public PresenterBase<ConfiguracaoEnderecoDiscoViewModel, Void, Void> ConfiguracaoEnderecoDisco { get; }

        public ICommand BtnConfigurarEnderecoDisco => this.comandoBtnConfigurarEnderecoDisco;

        public override ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public override ICommand BtnVoltar => this.comandoBtnVoltar;

        /// <summary>
        /// Order matters: the pop happens before the modal push, and Finish waits for RunAsync, so
        /// this popup's result is reported only after the awaited RunAsync task completes. A throw
        /// from either navigation call skips Finish.
        /// </summary>
        private async Task TaskBtnConfigurarEnderecoDisco()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.NavigationController
                .RunAsync(this.ConfiguracaoEnderecoDisco, NavigationAction.PushModal)
                .WithSync();
            await this.Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Neither pops nor finishes.
        /// </summary>
        private Task TaskBtnConfirmar() => Task.CompletedTask;

        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(Void.Value).WithSync();
        }
    }
}
