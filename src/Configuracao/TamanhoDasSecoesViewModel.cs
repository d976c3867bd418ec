/*
 * Edits a single value: the run's TInput is copied into a bindable TOutPut, and Confirmar finishes
 * with the edited value. Voltar instead finishes with the original input, converted to the runtime
 * type of the bound value. OnRunStarting records both copies, so it must run before either button.
 * For example, with int for both types and an input of 5, editing to 8 returns 8 on confirm and 5
 * on back.
 */
#region Using

using System;
using System.Globalization;
using System.Threading.Tasks;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;


#endregion

namespace ElvoNex.Core.ViewModel.Configuracao
{
    public class TamanhoDasSecoesViewModel<TInput, TOutPut> : ModeloApresentacao<TInput, TOutPut>
    {
        #region Fields

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        /// <summary>
        /// Kept as a separate field; both handlers pop through this reference rather than the base
        /// class's NavigationController.
        /// </summary>
        private readonly NavigationController navigationController;

        /// <summary>
        /// Snapshot of the run's input, used only by Voltar to undo edits.
        /// </summary>
        private TInput valorAntigo;
        private TOutPut valorBindado;

        #endregion

        #region Constructor

        public TamanhoDasSecoesViewModel(
            Bus bus, 
            NavigationController navigationController, 
            MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.navigationController = navigationController;
            // A boxed int 0 unboxes only to int or converts to object; any other type argument,
            // such as double, throws InvalidCastException here during construction.
            this.ValorBindado = (TOutPut)(object)0;
            this.valorAntigo = (TInput)(object)0;
        }

        #endregion

        #region Properties
        public TOutPut ValorBindado 
        {
            get => this.valorBindado;
            set
            {
                // Static object.Equals compares nulls and boxed values without throwing, so an
                // unchanged value skips notification.
                if (Equals(this.valorBindado, value))
                    return;
                this.valorBindado = value;
                this.OnPropertyChanged(nameof(ValorBindado));
            }
        }

        ///<summary>
        /// Botão de confirmação, que depende da implementação da ViewModel
        ///</summary>
        public override System.Windows.Input.ICommand BtnConfirmar => this.comandoBtnConfirmar;

        ///<summary>
        /// Botão voltar que sempre redireciona a ação para a última View, esse atributo é único para toda a aplicação
        ///</summary>
        public override System.Windows.Input.ICommand BtnVoltar => this.comandoBtnVoltar;

        #endregion Properties

        #region Public Methods

        protected override Task OnRunStarting(TInput input)
        {
            // The boxed input must cast to TOutPut, meaning the same value type or a reference
            // conversion; otherwise InvalidCastException is thrown before base.OnRunStarting runs.
            this.ValorBindado = (TOutPut)(object)input;
            valorAntigo = input;
            return base.OnRunStarting(input);
        }

        #endregion

        #region Private methods

        private async Task TaskBtnConfirmar()
        {
            // Pops the view before finishing, so the caller receives ValorBindado after this
            // screen has left the stack.
            await this.navigationController.PopAsync().WithSync();
            
            await Finish(this.ValorBindado).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await this.navigationController.PopAsync().WithSync();
            
            // GetType reads ValorBindado's runtime type, so a null bound value throws here.
            // Convert.ChangeType then converts the saved input to that type, for example an int 5
            // to 5.0 when a double is bound.
            await Finish((TOutPut)Convert.ChangeType(this.valorAntigo, this.ValorBindado.GetType(), CultureInfo.CurrentCulture)).WithSync();
        }

        #endregion

    }

}
