/*
 * Drives the section calibration test screen. Its start button opens a confirmation pop-up and, on
 * a yes, animates a progress bar from a separately started task. CalibrarPressionado is shared
 * between the command and that task. The task checks it on every step, so a press that sets it
 * back to Normal stops the run. Properties raise change notifications only when the value differs.
 * Back pops the page and finishes with Void.Value.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.Teste
{
    public class TesteDeCalibracaoSecaoViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnImagemInformacao;
        /// <summary>
        /// Set to 6500 in the constructor; the private setter means only this class can change it,
        /// and nothing here does so later.
        /// </summary>
        private double capacidadePresenteNoTanque;
        private double barraDeProgressoValorAtual;
        private bool isTaskEncherTanqueNaoProcessando;
        private int produto;
        private float numPesoTotalColetado;
        /// <summary>
        /// Moves from Normal to Pressionado while the pop-up is up, to Desabilitado while the bar
        /// runs, and back to Normal. It is read by the progress loop on another task, so it also
        /// serves as the stop signal.
        /// </summary>
        private EstadosDoBotao calibrarPressionado;

        public TesteDeCalibracaoSecaoViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog,
            PresenterBase<PopUp.AvisoTesteCalibracaoPopUpViewModel, Void, bool?> avisoTesteCalibracaoPopUp) : base(
            bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar =
                new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnVoltar =
                new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnImagemInformacao =
                new SynchronizedCommand(TaskBtnImagemInformacao, SynchronizationBehavior.OnlySynchronizedExecute);
            AvisoTesteCalibracaoPopUp = avisoTesteCalibracaoPopUp;
            // Assigning through the properties raises notifications during construction, except
            // for this zero, which equals the field's starting value and so raises none.
            BarraDeProgressoValorAtual = 0;
            IsTaskEncherTanqueNaoProcessando = true;
            CapacidadePresenteNoTanque = 6500;


        }

        public PresenterBase<PopUp.AvisoTesteCalibracaoPopUpViewModel, Void, bool?> AvisoTesteCalibracaoPopUp { get; }

        public int Produto
        {
            get => produto;
            set
            {
                if (produto == value) return;
                produto = value;
                OnPropertyChanged(nameof(Produto));
            }
        }
        public float NumPesoTotalColetado
        {
            get => numPesoTotalColetado;
            set
            {
                if (numPesoTotalColetado == value) return;
                numPesoTotalColetado = value;
                OnPropertyChanged(nameof(NumPesoTotalColetado));
            }
        }
        public double CapacidadePresenteNoTanque
        {
            get
            {
                return capacidadePresenteNoTanque;
            }
            private set
            {
                if (capacidadePresenteNoTanque != value)
                {
                    capacidadePresenteNoTanque = value;
                    OnPropertyChanged(nameof(CapacidadePresenteNoTanque));
                }
            }
        }
        public double BarraDeProgressoValorAtual
        {
            get
            {
                return barraDeProgressoValorAtual;
            }
            private set
            {
                if (barraDeProgressoValorAtual != value)
                {
                    barraDeProgressoValorAtual = value;
                    OnPropertyChanged(nameof(BarraDeProgressoValorAtual));
                }
            }
        }
        public bool IsTaskEncherTanqueNaoProcessando
        {
            get
            {
                return isTaskEncherTanqueNaoProcessando;
            }
            set
            {
                if (isTaskEncherTanqueNaoProcessando != value)
                {
                    isTaskEncherTanqueNaoProcessando = value;
                    OnPropertyChanged(nameof(IsTaskEncherTanqueNaoProcessando));
                }
            }
        }
        public EstadosDoBotao CalibrarPressionado
        {
            get => calibrarPressionado;
            set
            {
                if (calibrarPressionado == value) return;
                calibrarPressionado = value;
                OnPropertyChanged(nameof(CalibrarPressionado));
            }
        }

        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;
        public ICommand BtnImagemInformacao => comandoBtnImagemInformacao;

        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }
        private async Task TaskBtnImagemInformacao()
        {
            // Only Normal starts a run. Pressionado or Desabilitado fall to the else branch, so a
            // second press while the bar runs stops it.
            if (CalibrarPressionado == EstadosDoBotao.Normal)
            {
                CalibrarPressionado = EstadosDoBotao.Pressionado;


                // Awaits the pop-up's result: true from its AvisoVolumeColetadoNaoInformadoPopUp
                // command, null from its back command.
                bool? botaoSimPressionado = await NavigationController.RunAsync(AvisoTesteCalibracaoPopUp, NavigationAction.Show).WithSync();

                // Null or false skips the run and leaves the state at Pressionado. Only a later
                // press, taking the else branch, resets it to Normal.
                if (botaoSimPressionado == true)
                {
                    CalibrarPressionado = EstadosDoBotao.Desabilitado;

#pragma warning disable 4014
                    // The loop runs in a started task that is not awaited, so this command returns
                    // while the bar is still moving.
                    new Task(async () =>
                    {
                        // Steps of 0.1 from 0.001 give about 1001 values, the last near 100.001,
                        // just under 100.1. Each step waits 10 ms, so an uninterrupted run takes
                        // at least about 10 seconds.
                        for (double i = 0.001;
                            CalibrarPressionado == EstadosDoBotao.Desabilitado && i < 100.1;
                            i = i + 0.1)
                        {
                            BarraDeProgressoValorAtual = i;
                            await Task.Yield();
                            await Task.Delay(10).WithSync();
                        }
                    // Resets to Normal only if nothing changed the state during the run, so a stop
                    // press that already set Normal is left as is.
                    if (CalibrarPressionado == EstadosDoBotao.Desabilitado)
                    {
                        CalibrarPressionado = EstadosDoBotao.Normal;
                    }
                    }).Start();
#pragma warning restore 4014
                }
            }
            else
            {
                CalibrarPressionado = EstadosDoBotao.Normal;
            }
        }
    }
}
