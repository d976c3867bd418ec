/*
 * Holds the tank screen's product index, tank capacity and product alarm level as bindable
 * properties. Each property raises a change notification only when its value differs. Nothing in
 * this class writes them, so they start at the type default of 0 and change only through bindings.
 * Confirm completes immediately, and Back awaits PopAsync before finishing the run with
 * Void.Value.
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

    public class ConfigurarTanqueProdutoViewModel
        : ModeloApresentacao<Void, Void>
    {
        #region Commands

        readonly ICommand comandoBtnConfirmar;
        readonly ICommand comandoBtnVoltar;

        #endregion Commands

        /// <summary>
        /// The product selection is stored as an int, so unlike the two float fields below it
        /// compares without any rounding concerns.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int produto;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float numCapacidadeDoTanque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float numProdutoNivelDeAlarme;

        /// <summary>
        /// Construtor
        /// </summary>
        public ConfigurarTanqueProdutoViewModel(Bus bus, NavigationController navigationController,
            MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.Normal);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.Normal);
        }

        #region Propriedades

        public int Produto
        {
            get
            {
                return produto;
            }

            set
            {
                if (produto == value)
                {
                    return;
                }

                produto = value;

                this.OnPropertyChanged();
            }
        }

        public float NumCapacidadeDoTanque
        {
            get
            {
                return numCapacidadeDoTanque;
            }

            set
            {
                // The float comparison is exact: values that differ only in their last bit count
                // as different and notify. NaN never equals itself, so assigning NaN notifies on
                // every assignment.
                if (numCapacidadeDoTanque == value)
                {
                    return;
                }

                numCapacidadeDoTanque = value;

                this.OnPropertyChanged();
            }
        }

        public float NumProdutoNivelDeAlarme
        {
            get
            {
                return numProdutoNivelDeAlarme;
            }

            set
            {
                if (numProdutoNivelDeAlarme == value)
                {
                    return;
                }

                numProdutoNivelDeAlarme = value;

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

        #endregion Propriedades

        Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        async Task TaskBtnVoltar()
        {
            // PopAsync is awaited before Finish is called, so the run is completed only after the
            // pop has finished.
            await NavigationController.PopAsync()
                .WithSync();

            await Finish(Void.Value)
                .WithSync();
        }
    }
}
