/*
 * Drives the section maximum-RPM test screen, which has two buttons. One opens the oil flow
 * estimate screen and waits for it to close. The other runs the same pop-up-then-background-bar
 * flow as the calibration screen. TestePressionado is shared between the command and the bar task
 * and acts as the stop signal: a press while the bar runs sets Normal, and the loop exits on its
 * next check. Properties notify only on change. Back pops the page and finishes with Void.Value.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.PopUp;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.Teste
{
    public class TesteDeRpmMaximoSecaoViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfigurarEstimarVazaoOleo;
        private readonly SynchronizedCommand comandoBtnImagemInformacao;
        private double capacidadePresenteNoTanque;
        private double barraDeProgressoValorAtual;
        private bool isTaskEncherTanqueNaoProcessando;
        private EstadosDoBotao testePressionado;
        /// <summary>
        /// Pressionado only while the estimate screen is open; this class never sets it to
        /// Desabilitado.
        /// </summary>
        private EstadosDoBotao estimaVazaoOleoPressionado;
        private int produto;
        /// <summary>
        /// Both presenters are kept as read-only properties and are used only from the button
        /// commands.
        /// </summary>
        public TesteDeRpmMaximoSecaoViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog,
            PresenterBase<EstimarVazaoOleoViewModel, Void, Void> estimarVazaoOleo,
            PresenterBase<PopUp.AvisoTesteRpmPopUpViewModel, Void, bool?> avisoTesteRpmPopUp) : base(
            bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar =
                new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnVoltar =
                new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnConfigurarEstimarVazaoOleo =
                new SynchronizedCommand(TaskBtnConfigurarEstimarVazaoOleo, SynchronizationBehavior.OnlySynchronizedExecute);
            comandoBtnImagemInformacao =
                new SynchronizedCommand(TaskBtnImagemInformacao, SynchronizationBehavior.OnlySynchronizedExecute);
            EstimarVazaoOleo = estimarVazaoOleo;
            AvisoTesteRpmPopUp = avisoTesteRpmPopUp;
            // Zero is already the field's value, so this line raises no notification; the next two
            // do.
            BarraDeProgressoValorAtual = 0;
            IsTaskEncherTanqueNaoProcessando = true;
            CapacidadePresenteNoTanque = 6500;
        }

        public PresenterBase<EstimarVazaoOleoViewModel, Void, Void> EstimarVazaoOleo { get; }

        public PresenterBase<PopUp.AvisoTesteRpmPopUpViewModel, Void, bool?> AvisoTesteRpmPopUp { get; }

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

        public EstadosDoBotao EstimaVazaoOleoPressionado
        {
            get => estimaVazaoOleoPressionado;
            set
            {
                if (estimaVazaoOleoPressionado == value) return;
                estimaVazaoOleoPressionado = value;
                OnPropertyChanged(nameof(EstimaVazaoOleoPressionado));
            }
        }
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;
        public ICommand BtnConfigurarEstimarVazaoOleo => comandoBtnConfigurarEstimarVazaoOleo;
        public ICommand BtnImagemInformacao => comandoBtnImagemInformacao;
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
        /// Holds the button in Pressionado while the estimate screen runs, and back to Normal once
        /// that screen returns.
        /// </summary>
        private async Task TaskBtnConfigurarEstimarVazaoOleo()
        {
            EstimaVazaoOleoPressionado = EstadosDoBotao.Pressionado;

            // The result type is Void, so this await only marks when the estimate screen has
            // closed.
            await NavigationController.RunAsync(EstimarVazaoOleo, NavigationAction.Show).WithSync();

            EstimaVazaoOleoPressionado = EstadosDoBotao.Normal;
        }

        private async Task TaskBtnImagemInformacao()
        {
            // A press in Normal starts the flow. In Pressionado or Desabilitado it goes to the
            // else branch, which is how a running bar is stopped.
            if (TestePressionado == EstadosDoBotao.Normal)
            {
                TestePressionado = EstadosDoBotao.Pressionado;

                // A null or false answer leaves TestePressionado at Pressionado. The next press
                // then only resets it to Normal, and a third press is needed to open the pop-up
                // again.
                bool? botaoSimPressionado = await NavigationController.RunAsync(AvisoTesteRpmPopUp, NavigationAction.Show).WithSync();

                if (botaoSimPressionado == true)
                {
                    // Desabilitado must be set before the task starts, because the loop condition
                    // tests for it on its first pass and would otherwise not run at all.
                    TestePressionado = EstadosDoBotao.Desabilitado;

#pragma warning disable 4014
                    // Started and not awaited, so the command returns while the bar still runs.
                    new Task(async () =>
            {
                // Steps through 0.001, 0.101 and onward up to about 100.001, roughly 1001 values
                // with a 10 ms delay each. An uninterrupted run lasts at least about 10 seconds,
                // and the state check in the condition can end it early.
                for (double i = 0.001;
                    TestePressionado == EstadosDoBotao.Desabilitado && i < 100.1;
                    i = i + 0.1)
                {
                    BarraDeProgressoValorAtual = i;
                    await Task.Yield();
                    await Task.Delay(10).WithSync();
                }
                    // Only a run that reached the end is reset here. If a press already set
                    // Normal, the check fails and nothing is written.
                    if (TestePressionado == EstadosDoBotao.Desabilitado)
                    {
                        TestePressionado = EstadosDoBotao.Normal;
                    }
                    }).Start();
#pragma warning restore 4014
                }
            }
            else
            {
                // Also reached when the Pressionado state lingers after a no from the pop-up.
                TestePressionado = EstadosDoBotao.Normal;
            }
        }
    }
}
