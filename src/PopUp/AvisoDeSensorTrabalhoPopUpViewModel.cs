/*
 * Backs a warning pop-up that takes no input and returns no value. Its confirm command completes
 * at once without side effects, so the only way out is the back command. That command pops the
 * page off the navigation stack and then finishes with Void.Value to end the run.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class AvisoDeSensorTrabalhoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        public AvisoDeSensorTrabalhoPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog) : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar =
                new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnVoltar =
                new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.OnlySynchronizedExecute);
        }
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;
        /// <summary>
        /// Returns an already completed task, so pressing confirm ends immediately and leaves the
        /// pop-up on screen.
        /// </summary>
        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            // The page is popped before Finish is awaited, so the pop-up is closed first and the
            // result is released after.
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }
    }
}
