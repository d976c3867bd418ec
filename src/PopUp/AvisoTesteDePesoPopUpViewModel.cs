/*
 * Has the same shape as the calibration warning. The constructor builds three commands. Two of
 * them pop the page and then finish, one with true and one with null. Confirm finishes nothing and
 * leaves the pop-up open. TesteDePesoSecaoViewModel awaits this pop-up through RunAsync and reads
 * the bool? it finishes with.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
    /// <summary>
    /// Warning shown before the weight test. It returns true to run the bar; null from Voltar skips
    /// it, and the caller stays open either way.
    /// </summary>
    public class AvisoTesteDePesoPopUpViewModel : ModeloApresentacao<Void, bool?>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoAvisoVolumeColetadoNaoInformadoPopUp;
        public AvisoTesteDePesoPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog) : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar =
                new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnVoltar =
                new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoAvisoVolumeColetadoNaoInformadoPopUp =
                new SynchronizedCommand(TaskAvisoVolumeColetadoNaoInformadoPopUp, SynchronizationBehavior.OnlySynchronizedExecute);
        }
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand AvisoVolumeColetadoNaoInformadoPopUp => comandoAvisoVolumeColetadoNaoInformadoPopUp;
        public override ICommand BtnVoltar => comandoBtnVoltar;
        /// <summary>
        /// Pops before finishing, so the caller resumes with the pop-up already off the stack. The
        /// true result is the only value that lets the weight screen step its bar.
        /// </summary>
        public async Task TaskAvisoVolumeColetadoNaoInformadoPopUp()
        {
            await NavigationController.PopAsync().WithSync();
            await Finish(true).WithSync();
        }

        /// <summary>
        /// Returns a completed task, so the command ends at once and no result is produced.
        /// </summary>
        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Together with the method above, these are the only Finish calls here, so false is never
        /// returned.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();
            await Finish(null).WithSync();
        }
    }
}
