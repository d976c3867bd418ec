/*
 * A view model for editing one value. OnRunStarting copies the input into both the bound value and
 * a saved original. Confirm pops the page and finishes with the edited value. The back command and
 * VoltarComBackButtonPressAsync pop the page and finish with the original, converted to the bound
 * value's runtime type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Windows.Input;
using Verion;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using Verion.Framework.Aplicacao.Shell;

namespace ElvoNex.Core.ViewModel.EditarDados
{
    public class EntryEditarDadosViewModel<TInput, TOutPut> : PresentationModelBase<TInput, TOutPut>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly NavigationController navigationController;

        public EntryEditarDadosViewModel(NavigationController navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Disallow, true);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Disallow, true);
            this.navigationController = navigationController;
            // Both values start as a boxed float zero, so these casts throw InvalidCastException
            // unless each type argument can take a boxed float.
            ValorBindado = (TOutPut)(object)((float)0);
            valorAntigo = (TInput)(object)((float)0);
        }
        TInput valorAntigo;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TOutPut valorBindado;
        public TOutPut ValorBindado
        {
            get { return valorBindado; }
            set
            {
                // object.Equals also handles nulls, and it keeps an unchanged value from raising
                // another change notification.
                if (object.Equals(valorBindado, value)) return;
                valorBindado = value;
                OnPropertyChanged("ValorBindado");
            }
        }
        public ICommand BtnConfirmar => comandoBtnConfirmar;

        public ICommand BtnVoltar => comandoBtnVoltar;

        /// <summary>
        /// This matches TaskBtnVoltar, so the hardware back button and the on-screen back button
        /// both return the unedited value.
        /// </summary>
        public async System.Threading.Tasks.Task VoltarComBackButtonPressAsync()
        {
            await navigationController.PopAsync().WithSync();
            await Finish(
                (TOutPut)Convert.ChangeType(
                    valorAntigo,
                    ValorBindado.GetType(),
                    CultureInfo.CurrentCulture
                )
            ).WithSync();
        }
        protected override System.Threading.Tasks.Task OnRunStarting(TInput input)
        {
            // Casting through object only succeeds when the input's runtime type fits TOutPut.
            ValorBindado = (TOutPut)(object)input;
            valorAntigo = input;
            return base.OnRunStarting(input);
        }
        
        private async System.Threading.Tasks.Task TaskBtnConfirmar()
        {
            await navigationController.PopAsync().WithSync();
            await Finish(ValorBindado).WithSync();
        }
        private async System.Threading.Tasks.Task TaskBtnVoltar()
        {
            await navigationController.PopAsync().WithSync();
            // GetType throws if ValorBindado is null. For example, an original float 2.5 with a
            // bound double finishes as double 2.5.
            await Finish(
                (TOutPut)Convert.ChangeType(
                    valorAntigo,
                    ValorBindado.GetType(),
                    CultureInfo.CurrentCulture
                )
            ).WithSync();
        }  
    }
}
