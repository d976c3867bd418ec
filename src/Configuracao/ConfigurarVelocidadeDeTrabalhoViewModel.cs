/*
 * Exposes the theoretical working speed for binding, together with three commands. Back awaits
 * PopAsync and finishes with Void.Value, and the information button runs the injected warning
 * pop-up presenter and awaits it. Confirm completes at once. The speed starts at 0 and changes
 * only through its property, whose setter notifies only when the value differs.
 */
namespace ElvoNex.Core.ViewModel.Configuracao
{
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Verion;
    using Verion.Domain.Application.Messaging;
    using Verion.Presentation.View;
    using Verion.Presentation.View.UseCase;
    using ViewModel.PopUp;

    public class ConfigurarVelocidadeDeTrabalhoViewModel
        : ModeloApresentacao<Void, Void>
    {
        #region Commands

        readonly ICommand comandoBtnConfirmar;
        readonly ICommand comandoBtnVoltar;
        readonly ICommand comandoBtnImagemInformacao;

        #endregion Commands

        /// <summary>
        /// This field is read and written only through NumVelocidadeTeoricaDeTrabalho, whose name
        /// differs from the field's name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float velocidadeTeoricaDeTrabalho;

        /// <summary>
        /// Construtor
        /// </summary>
        public ConfigurarVelocidadeDeTrabalhoViewModel(Bus bus, NavigationController navigationController,
            MessageDialog messageDialog, PresenterBase<AvisoDeVelocidadeTrabalhoPopUpViewModel, Void,Void> avisoDeVelocidadeTrabalhoPopUp)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.Normal);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.Normal);
            this.comandoBtnImagemInformacao = new SynchronizedCommand(this.TaskBtnImagemInformacao, SynchronizationBehavior.Normal);
            // The presenter is stored so that each press of the information button runs the same
            // instance.
            this.AvisoDeVelocidadeTrabalhoPopUp = avisoDeVelocidadeTrabalhoPopUp;
        }

        public PresenterBase<AvisoDeVelocidadeTrabalhoPopUpViewModel, Void, Void> AvisoDeVelocidadeTrabalhoPopUp { get; }
        public float NumVelocidadeTeoricaDeTrabalho
        {
            get
            {
                return velocidadeTeoricaDeTrabalho;
            }

            set
            {
                // The comparison is exact: assigning the current value again raises nothing. NaN
                // never equals itself, so it notifies on each assignment.
                if (velocidadeTeoricaDeTrabalho == value)
                {
                    return;
                }

                velocidadeTeoricaDeTrabalho = value;

                this.OnPropertyChanged();
            }
        }

        public override ICommand BtnConfirmar
        {
            get
            {
                return comandoBtnConfirmar;
            }
        }

        public override ICommand BtnVoltar
        {
            get
            {
                return comandoBtnVoltar;
            }
        }

        public ICommand BtnImagemInformacao
        {
            get
            {
                return comandoBtnImagemInformacao;
            }
        }

        Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync()
                .WithSync();

            await Finish(Void.Value)
                .WithSync();
        }

        async Task TaskBtnImagemInformacao()
        {
            // No pressed state is set around this run, unlike the sensor screen's information
            // button, and the pop-up's result is not used.
            await NavigationController.RunAsync(AvisoDeVelocidadeTrabalhoPopUp, NavigationAction.Back)
                .WithSync();
        }
    }
}
