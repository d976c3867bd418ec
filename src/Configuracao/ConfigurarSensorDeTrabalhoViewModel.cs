/*
 * Drives the work-sensor configuration screen, which has a power toggle, a button that opens the
 * sensor electronics address screen and an information button that opens a warning pop-up. The two
 * navigating buttons set their EstadosDoBotao property to Pressionado before running the injected
 * presenter. They set it back to Normal once the awaited run returns, so the view can show the
 * button held down while the child screen is open. AplicacaoLigada starts false and each press of
 * BtnSensorPower flips it. Back awaits PopAsync and then finishes with Void.Value.
 */
namespace ElvoNex.Core.ViewModel.Configuracao
{
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using ElvoNex.Core.Estados;
    using ElvoNex.Core.ViewModel.Informacao;
    using Verion;
    using Verion.Domain.Application.Messaging;
    using Verion.Presentation.View;
    using Verion.Presentation.View.UseCase;
    using ViewModel.PopUp;

    public class ConfigurarSensorDeTrabalhoViewModel
        : ModeloApresentacao<Void, Void>
    {
        #region Commands

        readonly ICommand comandoBtnConfirmar;
        readonly ICommand comandoBtnVoltar;
        readonly ICommand comandoBtnConfigurarEnderecoEletronicaSensorTrabalho;
        readonly ICommand comandoBtnImagemInformacao;
        readonly ICommand comandoBtnSensorPower;

        #endregion Commands

        #region PropriedadesInPainter

        /// <summary>
        /// This is the visual state of the address button; only
        /// TaskBtnConfigurarEnderecoEletronicaSensorTrabalho changes it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        EstadosDoBotao enderecoEletronicaPressionado;

        #endregion PropriedadesInPainter

        #region Propriedades

        /// <summary>
        /// This is the visual state of the information button; only TaskBtnImagemInformacao changes
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        EstadosDoBotao informacaoPressionado;

        /// <summary>
        /// Construtor
        /// </summary>
        public ConfigurarSensorDeTrabalhoViewModel(Bus bus, NavigationController navigationController,
            MessageDialog messageDialog, PresenterBase<EnderecoDaEletronicaSensorDeTrabalhoViewModel, Void,Void>
            enderecoDaEletronicaSensorDeTrabalho, 
            PresenterBase<AvisoDeSensorTrabalhoPopUpViewModel, Void,Void>
            avisoDeSensorTrabalhoPopUp)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.Normal);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.Normal);
            this.comandoBtnConfigurarEnderecoEletronicaSensorTrabalho = 
                new SynchronizedCommand(this.TaskBtnConfigurarEnderecoEletronicaSensorTrabalho, SynchronizationBehavior.Normal);
            this.comandoBtnImagemInformacao = new SynchronizedCommand(this.TaskBtnImagemInformacao, SynchronizationBehavior.Normal);
            this.comandoBtnSensorPower = new SynchronizedCommand(this.TaskBtnSensorPower, SynchronizationBehavior.Normal);
            this.EnderecoDaEletronicaSensorDeTrabalho = enderecoDaEletronicaSensorDeTrabalho;
            this.AvisoDeSensorTrabalhoPopUp = avisoDeSensorTrabalhoPopUp;
            // False equals the field's default, so the setter's guard returns and no notification
            // is raised by this line.
            this.AplicacaoLigada = false;
        }

        /// <summary>
        /// The presenters are kept so that each button press runs the same injected instance.
        /// </summary>
        public PresenterBase<EnderecoDaEletronicaSensorDeTrabalhoViewModel, Void, Void> EnderecoDaEletronicaSensorDeTrabalho { get; }
        public PresenterBase<AvisoDeSensorTrabalhoPopUpViewModel, Void, Void> AvisoDeSensorTrabalhoPopUp { get; }
        public EstadosDoBotao EnderecoEletronicaPressionado
        {
            get
            {
                return enderecoEletronicaPressionado;
            }

            set
            {
                // PropertyChanged is raised only when the state actually changes, so setting
                // Pressionado twice in a row notifies once.
                if (enderecoEletronicaPressionado == value)
                {
                    return;
                }

                enderecoEletronicaPressionado = value;

                this.OnPropertyChanged();
            }
        }

        public EstadosDoBotao InformacaoPressionado
        {
            get
            {
                return informacaoPressionado;
            }

            set
            {
                if (informacaoPressionado == value)
                {
                    return;
                }

                informacaoPressionado = value;

                this.OnPropertyChanged();
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool aplicacaoLigada;

        public bool AplicacaoLigada
        {
            get
            {
                return aplicacaoLigada;
            }

            set
            {
                if (aplicacaoLigada == value)
                {
                    return;
                }

                aplicacaoLigada = value;

                this.OnPropertyChanged();
            }
        }

        #endregion Propriedades

        public ICommand BtnSensorPower
        {
            get
            {
                return comandoBtnSensorPower;
            }
        }

        public ICommand BtnConfigurarEnderecoEletronicaSensorTrabalho
        {
            get
            {
                return comandoBtnConfigurarEnderecoEletronicaSensorTrabalho;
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

        Task TaskBtnSensorPower()
        {
            // Each press inverts the flag: false becomes true on the first press and goes back to
            // false on the second. The setter raises the change each time.
            AplicacaoLigada = !AplicacaoLigada;

            return Task.CompletedTask;
        }

        async Task TaskBtnConfigurarEnderecoEletronicaSensorTrabalho()
        {
            // The button is marked pressed before the await, so the pressed state stays visible
            // for the whole time the address screen runs.
            EnderecoEletronicaPressionado = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync(EnderecoDaEletronicaSensorDeTrabalho, NavigationAction.Back)
                                      .WithSync();

            // This line runs only after the child run completes, and it restores Normal.
            EnderecoEletronicaPressionado = EstadosDoBotao.Normal;
        }

        Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        async Task TaskBtnVoltar()
        {
            // The pop is awaited before Finish receives Void.Value.
            await NavigationController.PopAsync()
                .WithSync();

            await Finish(Void.Value)
                .WithSync();
        }

        async Task TaskBtnImagemInformacao()
        {
            InformacaoPressionado = EstadosDoBotao.Pressionado;

            // The pop-up run gets the same pressed-then-normal bracket as the address button,
            // using InformacaoPressionado.
            await NavigationController.RunAsync(AvisoDeSensorTrabalhoPopUp, NavigationAction.Back)
                .WithSync();

            InformacaoPressionado = EstadosDoBotao.Normal;
        }
    }
}
