/*
 * Backs a screen for section-cut inertia settings: a product number and the section opening and
 * closing times. It takes no input and returns no result. Two SynchronizedCommands are built in
 * the constructor and exposed through the overridden BtnConfirmar and BtnVoltar properties. Only
 * the back path acts: it pops the view, then finishes the run with Void.Value.
 */
#region Using

using System;
using System.Threading.Tasks;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using Void = Verion.Void;

#endregion

namespace ElvoNex.Core.ViewModel.Configuracao
{
    public class InerciaDoCorteDeSecaoViewModel : ModeloApresentacao<Void, Void>
    {
        #region Fields

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        #endregion

        #region Constructor

        public InerciaDoCorteDeSecaoViewModel(
            Bus bus, NavigationController navigationController, MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            // Both commands share one SynchronizationBehavior and flag, so confirm and back are
            // treated the same way by the command layer.
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.ReturnWhenSynchronized, true);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Plain auto-properties: values written here raise no change notification to the view.
        /// </summary>
        public int Produto { get; set; }
        public float NumTempoAberturaDaSecao { get; set; }
        public float NumTempoFechamentoDaSecao { get; set; }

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

        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Pop happens before Finish, so this screen is already off the navigation stack when the
        /// run completes.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(Void.Value).WithSync();
        }

        #endregion

    }

}
