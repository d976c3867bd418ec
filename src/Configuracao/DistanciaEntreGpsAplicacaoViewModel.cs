/*
 * Runs an edit screen that starts from a given value and returns either the edited value or the
 * starting one. OnRunStarting copies the input into both ValorBindado, which the view binds, and
 * valorAntigo. Confirm pops the stack and finishes with ValorBindado. Back pops and finishes with
 * valorAntigo converted to the current runtime type of ValorBindado. ConfigurarSecaoViewModel runs
 * it with object type arguments and a double input.
 */
namespace ElvoNex.Core.ViewModel.Configuracao
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Verion;
    using Verion.Domain.Application.Messaging;
    using Verion.Presentation.View;
    using Verion.Presentation.View.UseCase;

    public class DistanciaEntreGpsAplicacaoViewModel<TInput, TOutPut>
        : ModeloApresentacao<TInput, TOutPut>
    {
        #region Commands

        readonly ICommand comandoBtnConfirmar;
        readonly ICommand comandoBtnVoltar;

        #endregion Commands

        readonly NavigationController navigationController;

        /// <summary>
        /// This holds the input captured at run start; Back returns it, so an edit the user
        /// abandons is dropped.
        /// </summary>
        TInput valorAntigo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        TOutPut valorBindado;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double? numDistanciaGps;

        /// <summary>
        /// Construtor
        /// </summary>
        public DistanciaEntreGpsAplicacaoViewModel(Bus bus, NavigationController navigationController,
            MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.Normal);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.Normal);
            this.navigationController = navigationController;
            // The boxed int 0 is cast through object, which works with the object type arguments
            // used here. OnRunStarting replaces both values before the screen is used.
            this.ValorBindado = (TOutPut)(object)0;
            this.valorAntigo = (TInput)(object)0;
        }

        #region propriedades

        public TOutPut ValorBindado
        {
            get
            {
                return valorBindado;
            }

            set
            {
                if (object.Equals(valorBindado, value))
                {
                    return;
                }

                valorBindado = value;

                OnPropertyChanged();
            }
        }

        public double? NumDistanciaGps
        {
            get
            {
                return numDistanciaGps;
            }

            set
            {
                // The nullable comparison is lifted: null equals null and 5 equals 5, so neither
                // reassignment notifies, while changing null to 5 does.
                if (NumDistanciaGps == value)
                {
                    return;
                }

                numDistanciaGps = value;

                OnPropertyChanged();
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

        protected override Task OnRunStarting(TInput input)
        {
            ValorBindado = (TOutPut)(object)input;
            valorAntigo = input;

            return base.OnRunStarting(input);
        }

        async Task TaskBtnConfirmar()
        {
            await this.navigationController.PopAsync()
                                            .WithSync();

            await Finish(ValorBindado)
                .WithSync();
        }

        async Task TaskBtnVoltar()
        {
            await this.navigationController.PopAsync()
                                            .WithSync();

            // ChangeType turns the old value into the type ValorBindado holds now, using the
            // current culture. For example, an old double 5 becomes "5" if ValorBindado now holds
            // a string. ValorBindado must not be null here, because GetType is called on it.
            await Finish((TOutPut)Convert.ChangeType(valorAntigo, ValorBindado.GetType(),CultureInfo.CurrentCulture))
                .WithSync();
        }

        #endregion  propriedades
    }
}
