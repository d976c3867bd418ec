/*
 * Backs a popup that takes no input and returns no value. Its back command pops the navigation
 * stack and then finishes with Void.Value. Its confirm command completes immediately without
 * popping or finishing.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class AvisoVazaoDeOleoCilindradaPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        public AvisoVazaoDeOleoCilindradaPopUpViewModel(Bus bus,
                                                        NavigationController navigationController,
                                                        MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar);
        }

        public override ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public override ICommand BtnVoltar => this.comandoBtnVoltar;

        /// <summary>
        /// Bound through comandoBtnConfirmar, so pressing confirm changes no state and leaves
        /// navigation untouched.
        /// </summary>
        private Task TaskBtnConfirmar() => Task.CompletedTask;

        /// <summary>
        /// Finish runs only after PopAsync's task has completed. If the pop throws, Finish is
        /// skipped.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(Void.Value).WithSync();
        }
    }
}
