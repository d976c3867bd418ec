/*
 * Backs the pop-up shown before the calibration test and returns a nullable bool to whoever ran
 * it. Two commands close it, and each pops the page before calling Finish:
 * AvisoVolumeColetadoNaoInformadoPopUp finishes with true, and back finishes with null. Confirm
 * completes without closing, so this class never finishes with false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class AvisoTesteCalibracaoPopUpViewModel : ModeloApresentacao<Void, bool?>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoAvisoVolumeColetadoNaoInformadoPopUp;
        public AvisoTesteCalibracaoPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog) : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar =
                new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnVoltar =
                new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoAvisoVolumeColetadoNaoInformadoPopUp =
                new SynchronizedCommand(TaskAvisoVolumeColetadoNaoInformadoPopUp, SynchronizationBehavior.OnlySynchronizedExecute);
        }
        public ICommand AvisoVolumeColetadoNaoInformadoPopUp => comandoAvisoVolumeColetadoNaoInformadoPopUp;

        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;

        /// <summary>
        /// Public and finishing with true, which TesteDeCalibracaoSecaoViewModel checks with ==
        /// true as the signal to start its progress bar.
        /// </summary>
        public async Task TaskAvisoVolumeColetadoNaoInformadoPopUp()
        {
            await NavigationController.PopAsync().WithSync();
            await Finish(true).WithSync();
        }

        /// <summary>
        /// A completed task and nothing else, so the pop-up stays open and no result is produced.
        /// </summary>
        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();
            // Null rather than false marks a back-out; the caller's == true test treats it the
            // same as a no.
            await Finish(null).WithSync();
        }
    }
}
