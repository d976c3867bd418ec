/*
 * Backs a warning popup whose outcome is a nullable bool. One command path pops the navigation
 * stack and finishes with true. The back path pops and finishes with null. The confirm command
 * does nothing. In both finishing paths the pop is awaited before Finish, so the result is handed
 * over only after the pop has completed.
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
    /// Takes no input (Void) and reports bool?. Within this class Finish only ever receives true or
    /// null, never false, so a caller can tell the two exits apart by checking for null.
    /// </summary>
    public class AvisoTesteRpmPopUpViewModel : ModeloApresentacao<Void, bool?>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoAvisoVolumeColetadoNaoInformadoPopUp;

        public AvisoTesteRpmPopUpViewModel(Bus bus,
                                           NavigationController navigationController,
                                           MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar);
            this.comandoAvisoVolumeColetadoNaoInformadoPopUp = new SynchronizedCommand(this.TaskAvisoVolumeColetadoNaoInformadoPopUp);

        }

        public ICommand AvisoVolumeColetadoNaoInformadoPopUp => this.comandoAvisoVolumeColetadoNaoInformadoPopUp;

        public override ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public override ICommand BtnVoltar => this.comandoBtnVoltar;

        /// <summary>
        /// Public, unlike the other handlers, so it can be awaited directly as well as through
        /// AvisoVolumeColetadoNaoInformadoPopUp.
        /// </summary>
        public async Task TaskAvisoVolumeColetadoNaoInformadoPopUp()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(true).WithSync();
        }

        /// <summary>
        /// Completes at once, neither popping nor finishing.
        /// </summary>
        private Task TaskBtnConfirmar() => Task.CompletedTask;

        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(null).WithSync();
        }
    }
}
