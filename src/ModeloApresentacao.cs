/*
 * Abstract base for screen presentation models. It holds the bus, message dialog and navigation
 * controller, all checked for null when the object is built. Subclasses must supply the confirm
 * and back commands. The class also exposes a loading flag that notifies on change, and a helper
 * that leaves the screen with a result.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using Verion.Validation;

namespace ElvoNex.Core.ViewModel
{
    public abstract class ModeloApresentacao<TInput, TResult> : PresentationModelBase<TInput, TResult>
    {
        protected ModeloApresentacao(Bus bus, MessageDialog messageDialog, NavigationController navigationController)
        {
            Requires.NotNull(bus, nameof(bus));
            Requires.NotNull(messageDialog, nameof(messageDialog));
            Requires.NotNull(navigationController, nameof(navigationController));

            Bus = bus;
            MessageDialog = messageDialog;
            NavigationController = navigationController;
            // The field already starts as false, so the setter returns early and no
            // PropertyChanged event is raised during construction.
            ExibirCarregamento = false;
        }

        public Bus Bus { get; }
        public NavigationController NavigationController { get; }
        public MessageDialog MessageDialog { get; }

        public abstract ICommand BtnConfirmar { get; }
        public abstract ICommand BtnVoltar { get; }

        [Display(Name = nameof(ExibirCarregamento), GroupName = "Dados", Order = 1)]
        public bool ExibirCarregamento
        {
            get { return exibirCarregamento; }
            set
            {
                // Assigning the same value again returns here, so setting true twice raises only
                // one notification.
                if (exibirCarregamento == value) return;
                exibirCarregamento = value;
                OnPropertyChanged(nameof(ExibirCarregamento));
            }
        }

        private bool exibirCarregamento;

        public async Task VoltarComBackButtonPressAsync(TResult retorno, bool isPopUp = false)
        {
            // A normal page is popped from navigation, and that pop completes before Finish hands
            // back retorno. For a pop-up only Finish runs, and the navigation stack is left as it
            // was.
            if (!isPopUp)   await NavigationController.PopAsync().WithSync();
            await Finish(retorno).WithSync();
        }
    }
}
