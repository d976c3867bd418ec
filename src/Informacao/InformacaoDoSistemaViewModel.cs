/*
 * Drives the system information screen, which offers only confirm and back commands. The
 * constructor builds both commands from private task methods. Confirm returns a completed task and
 * has no effect, while back pops navigation and then completes the presenter's run with
 * Void.Value.
 */
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using Verion.Validation;
using System.Threading.Tasks;

namespace ElvoNex.Core.ViewModel.Informacao
{
    public class InformacaoDoSistemaViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        public InformacaoDoSistemaViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            // The overridden BtnConfirmar and BtnVoltar properties return these fields, so each
            // command object is created once per view model.
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.WaitingInputValidated);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.WaitingInputValidated);
        }

        public override ICommand BtnConfirmar { get { return this.comandoBtnConfirmar; } }
        public override ICommand BtnVoltar => this.comandoBtnVoltar;

        private Task TaskBtnConfirmar()
        {
            // Nothing runs here; the returned task is already complete, so the command finishes at
            // once.
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }
    }
}
