/*
 * Backs the theoretical dose screen, reading the controller type from the injected
 * ControladorDoFertilViewModel. The constructor copies that type into ControladorOldTmpConfAtual.
 * Every run start copies it again and derives TaxaVariadaBoleano from it, so the screen reflects
 * the controller as of the latest run rather than as of construction. The section-size button runs
 * the injected TamanhoDasSecoes presenter with input 0 and ignores its result. Back pops the stack
 * and finishes with Void.Value, and Confirm completes at once.
 */
namespace ElvoNex.Core.ViewModel.Configuracao
{
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using ElvoNex.Core.Enums;
    using Verion;
    using Verion.Domain.Application.Messaging;
    using Verion.Presentation.View;
    using Verion.Presentation.View.UseCase;

    public class DoseTeoricaViewModel
        : ModeloApresentacao<Void, Void>
    {
        #region Commands

        readonly ICommand comandoBtnConfirmar;
        readonly ICommand comandoBtnVoltar;
        readonly ICommand comandoBtnTamanhoDasSecoes;

        #endregion Commands

        /// <summary>
        /// This is a copy of the controller type, refreshed at construction and at each run start;
        /// nothing in this class writes it back to the controller.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        TipoControlador controladorOldTmpConfAtual;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float numDoseTeorica;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool taxaVariadaBoleano;

        /// <summary>
        /// Construtor
        /// </summary>
        public DoseTeoricaViewModel(Bus bus, NavigationController navigationController,
            MessageDialog messageDialog, PresenterBase<TamanhoDasSecoesViewModel<object, object>, object, object> tamanhoDasSecoes, ElvoNex.Core.ViewModel.ControladorDoFertil.ControladorDoFertilViewModel controladorDoFertilViewModel)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.Normal);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.Normal);
            this.comandoBtnTamanhoDasSecoes = new SynchronizedCommand(this.TaskBtnTamanhoDasSecoes, SynchronizationBehavior.Normal);
            this.TamanhoDasSecoes = tamanhoDasSecoes;
            this.ControladorDoFertilViewModel = controladorDoFertilViewModel;

            // This read depends on the line above having already assigned
            // ControladorDoFertilViewModel. If the two lines were swapped, the property would
            // still be null and this read would throw.
            this.ControladorOldTmpConfAtual = ControladorDoFertilViewModel.TipoControlador;
        }

        public ElvoNex.Core.ViewModel.ControladorDoFertil.ControladorDoFertilViewModel ControladorDoFertilViewModel { get; }

        public TipoControlador ControladorOldTmpConfAtual
        {
            get
            {
                return controladorOldTmpConfAtual;
            }

            set
            {
                if (controladorOldTmpConfAtual == value)
                {
                    return;
                }

                controladorOldTmpConfAtual = value;

                this.OnPropertyChanged();
            }
        }

        public PresenterBase<TamanhoDasSecoesViewModel<object, object>, object, object> TamanhoDasSecoes { get; }

        public override ICommand BtnVoltar
        {
            get
            {
                return comandoBtnVoltar;
            }
        }

        public ICommand BtnTamanhoDasSecoes
        {
            get
            {
                return comandoBtnTamanhoDasSecoes;
            }
        }

        public override ICommand BtnConfirmar
        {
            get
            {
                return comandoBtnConfirmar;
            }
        }

        public float NumDoseTeorica
        {
            get
            {
                return numDoseTeorica;
            }

            set
            {
                if (numDoseTeorica == value)
                {
                    return;
                }

                numDoseTeorica = value;

                this.OnPropertyChanged();
            }
        }

        public bool TaxaVariadaBoleano
        {
            get
            {
                return taxaVariadaBoleano;
            }

            set
            {
                if (taxaVariadaBoleano == value)
                {
                    return;
                }

                taxaVariadaBoleano = value;

                this.OnPropertyChanged();
            }
        }

        protected override async Task OnRunStarting(Void input)
        {
            // HasFlag is true only when every bit of TaxaVariada is set in the controller type.
            // For example, a value combining TaxaVariada with another flag still yields true.
            this.TaxaVariadaBoleano = ControladorDoFertilViewModel.TipoControlador.HasFlag(TipoControlador.TaxaVariada);

            this.ControladorOldTmpConfAtual = ControladorDoFertilViewModel.TipoControlador;
            
            // The base OnRunStarting is awaited after both refreshes, so it runs with the updated
            // properties.
            await base.OnRunStarting(input)
                .WithSync();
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

        async Task TaskBtnTamanhoDasSecoes()
        {
            // The literal 0 is passed as the child's input and the awaited result is discarded, so
            // nothing on this screen changes when the child returns.
            await NavigationController.RunAsync(TamanhoDasSecoes, 0, NavigationAction.Back)
                                      .WithSync();
        }
    }
}
