/*
 * Drives the section weight test screen. A test button opens a warning pop-up and, on true, steps
 * a progress bar up to 100 before putting the button state and the fill flag back.
 * TestePressionado and IsTaskEncherTanqueNaoProcessando mark the screen busy while the pop-up and
 * the bar run. Setters raise change notifications only on a real change. Back pops the page and
 * finishes with Void.Value.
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
    public class TesteDePesoSecaoViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnImagemInformacao;
        /// <summary>
        /// Fixed at 6500 by the constructor; the private setter keeps changes inside this class.
        /// </summary>
        private double capacidadePresenteNoTanque;
        private double barraDeProgressoValorAtual;
        private bool isTaskEncherTanqueNaoProcessando;
        private int produto;
        /// <summary>
        /// Pressionado for the whole test and Normal at its end; this class never sets
        /// Desabilitado.
        /// </summary>
        private EstadosDoBotao testePressionado;
        private float numSecaoPesoDesejado;


        public TesteDePesoSecaoViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog,
            PresenterBase<PopUp.AvisoTesteDePesoPopUpViewModel, Void, bool?> avisoTesteDePesoPopUp) : base(
            bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar =
                new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnVoltar =
                new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnImagemInformacao =
                new SynchronizedCommand(TaskBtnImagemInformacao, SynchronizationBehavior.OnlySynchronizedExecute);

            // This zero raises no notification because the field already starts at zero. The next
            // two lines change their fields from the defaults and do notify.
            BarraDeProgressoValorAtual = 0;
            IsTaskEncherTanqueNaoProcessando = true;
            CapacidadePresenteNoTanque = 6500;
            AvisoTesteDePesoPopUp = avisoTesteDePesoPopUp;
        }


        public PresenterBase<PopUp.AvisoTesteDePesoPopUpViewModel, Void, bool?> AvisoTesteDePesoPopUp { get; }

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

        public EstadosDoBotao TestePressionado
        {
            get => testePressionado;
            set
            {
                if (testePressionado == value) return;
                testePressionado = value;
                OnPropertyChanged(nameof(TestePressionado));
            }
        }

        public override ICommand BtnVoltar => comandoBtnVoltar;
        public ICommand BtnImagemInformacao => comandoBtnImagemInformacao;
        public float NumSecaoPesoDesejado
        {
            get => numSecaoPesoDesejado;
            set
            {
                if (numSecaoPesoDesejado == value) return;
                numSecaoPesoDesejado = value;
                OnPropertyChanged(nameof(NumSecaoPesoDesejado));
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
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Unlike the calibration and speed tests, this run is awaited inline and cannot be stopped
        /// by pressing again. The flags are restored and the screen stays open whatever the pop-up
        /// returns.
        /// </summary>
        private async Task TaskBtnImagemInformacao()
        {
            // Both flags flip before the pop-up is shown, so the view sees the screen busy for as
            // long as the pop-up is up.
            TestePressionado = EstadosDoBotao.Pressionado;
            IsTaskEncherTanqueNaoProcessando = false;
            // Resumes only after the pop-up calls Finish: true from its
            // AvisoVolumeColetadoNaoInformadoPopUp command, null from its back command.
            bool? retornoDoBotaoLigar = await NavigationController.RunAsync(AvisoTesteDePesoPopUp, NavigationAction.Show).WithSync();


            // Any value other than true, null included, skips the bar but still reaches the resets
            // below.
            if (retornoDoBotaoLigar == true)
            {
                // Runs from 0.1 in steps of 0.1 while i < 100.001, giving about 1000 values that
                // end near 100. There is no delay, only Task.Yield between steps.
                for (double i = 0.1;
                    i < 100.001;
                    i = i + 0.1)
                {
                    BarraDeProgressoValorAtual = i;
                    // Yield hands control back between steps. Without it the loop would set every
                    // value in one synchronous pass.
                    await Task.Yield();
                }
            }

            // Reached on every path that returns normally, so the flags end as they were before
            // the press.
            IsTaskEncherTanqueNaoProcessando = true;
            TestePressionado = EstadosDoBotao.Normal;
        }
    }
}
