/*
 * Drives a tank-filling screen whose progress bar is animated by a plain loop rather than by real
 * sensor data. Three SynchronizedCommands are built in the constructor: confirm, back, and
 * "complete tank", which runs TaskCompletarTanque. While the loop runs,
 * IsTaskEncherTanqueNaoProcessando is false and TestePressionado is Pressionado. Both are restored
 * when the loop ends. The three backed properties raise change notification only when their value
 * really changes, which lets the view track progress and enable state. Back pops the view and then
 * finishes the run.
 */
#region Using

using System;
using System.Threading.Tasks;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using ElvoNex.Core.Estados;
using Void = Verion.Void;

#endregion

namespace ElvoNex.Core.ViewModel.Configuracao
{
    public class EncherTanqueViewModel : ModeloApresentacao<Void, Void>
    {
        #region Fields

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnCompletarTanque;

        /// <summary>
        /// Backing field for CapacidadePresenteNoTanque; it changes only through the property so
        /// that change notification fires.
        /// </summary>
        private double capacidadePresenteNoTanque;
        private double barraDeProgressoValorAtual;

        #endregion

        #region Constructor

        public EncherTanqueViewModel(
            Bus bus, NavigationController navigationController, MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnCompletarTanque = new SynchronizedCommand(TaskCompletarTanque, SynchronizationBehavior.ReturnWhenSynchronized, true);

            // Initial state: the bar is empty, no fill is in progress, and the shown capacity
            // starts at 6500.
            this.BarraDeProgressoValorAtual = 0;
            // Starts true so that anything bound to "not processing" is enabled before the first
            // fill.
            this.IsTaskEncherTanqueNaoProcessando = true;
            this.CapacidadePresenteNoTanque = 6500;
        }

        #endregion

        #region  Properties

        public double CapacidadePresenteNoTanque
        {
            get { return this.capacidadePresenteNoTanque; }
            set
            {
                // Exact double comparison: assigning the same value again raises no
                // PropertyChanged, so repeated writes do not make the view refresh.
                if (this.capacidadePresenteNoTanque != value)
                {
                    this.capacidadePresenteNoTanque = value;
                    this.OnPropertyChanged(nameof(this.CapacidadePresenteNoTanque));
                }
            }
        }

        public double BarraDeProgressoValorAtual
        {
            get { return this.barraDeProgressoValorAtual; }
            set
            {
                // Same guard as the capacity setter, so each loop step notifies once and a
                // repeated value does not notify.
                if (this.barraDeProgressoValorAtual != value)
                {
                    this.barraDeProgressoValorAtual = value;
                    this.OnPropertyChanged(nameof(this.BarraDeProgressoValorAtual));
                }
            }
        }

        private bool isTaskEncherTanqueNaoProcessando;

        public bool IsTaskEncherTanqueNaoProcessando
        {
            get { return this.isTaskEncherTanqueNaoProcessando; }
            set
            {
                if (this.isTaskEncherTanqueNaoProcessando != value)
                {
                    this.isTaskEncherTanqueNaoProcessando = value;
                    this.OnPropertyChanged(nameof(this.IsTaskEncherTanqueNaoProcessando));
                }
            }
        }

        /// <summary>
        /// Plain auto-property, so assignments here raise no change notification, unlike the three
        /// properties above.
        /// </summary>
        public ElvoNex.Core.Estados.EstadosDoBotao TestePressionado { get; set; }

        public float NumCapacidadePresenteNoTanque { get; set; }

        ///<summary>
        /// Botão de confirmação, que depende da implementação da ViewModel
        ///</summary>
        public override System.Windows.Input.ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public System.Windows.Input.ICommand BtnCompletarTanque => this.comandoBtnCompletarTanque;

        ///<summary>
        /// Botão voltar que sempre redireciona a ação para a última View, esse atributo é único para toda a aplicação
        ///</summary>
        public override System.Windows.Input.ICommand BtnVoltar => this.comandoBtnVoltar;

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Steps the progress bar from 0.1 up to about 100 in 0.1 increments, which is roughly 1000
        /// updates. It yields after each update so other queued work, such as the view reacting to
        /// the change, can run between steps.
        /// </summary>
        public async Task TaskCompletarTanque()
        {
            this.TestePressionado = EstadosDoBotao.Pressionado;
            this.IsTaskEncherTanqueNaoProcessando = false;
            // Repeated addition of 0.1 drifts slightly from exact decimals. The bound sits 0.001
            // above 100 so that the final step, which lands very near 100, still runs, while the
            // next one near 100.1 does not.
            for (var i = 0.1; i < 100.001; i+=0.1)
            {
                this.BarraDeProgressoValorAtual = i;
                
                // Task.Yield returns control to the caller immediately. Without it, the loop would
                // finish synchronously and the bar would jump straight to the end.
                await Task.Yield();
            }

            // Restores the idle state only after the last step, so the "not processing" flag stays
            // false for the whole animation.
            this.IsTaskEncherTanqueNaoProcessando = true;
            this.TestePressionado = EstadosDoBotao.Normal;
        }
        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Pops the view first, then finishes the run with Void.Value. This is the same order as
        /// the other screens' back handlers.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(Void.Value).WithSync();
        }

        #endregion
    }
}
