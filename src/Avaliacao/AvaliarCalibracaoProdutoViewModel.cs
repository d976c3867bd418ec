/*
 * Backs a product-calibration evaluation screen that takes no input and returns no result. The
 * constructor wraps each button handler in a SynchronizedCommand, and the overridden BtnConfirmar
 * and BtnVoltar properties hand those commands to the view. Only the back path does any work: it
 * pops the current view and then finishes this run with Void.Value.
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

namespace ElvoNex.Core.ViewModel.Avaliacao
{
    public class AvaliarCalibracaoProdutoViewModel : ModeloApresentacao<Void, Void>
    {
        #region Fields

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        #endregion

        #region Constructor

        public AvaliarCalibracaoProdutoViewModel(
            Bus bus, NavigationController navigationController, MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            // Both commands get the same SynchronizationBehavior and flag, so the back and confirm
            // buttons are handled the same way by the command layer.
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.ReturnWhenSynchronized, true);
        }
        #endregion

        #region Properties
        public int Produto { get; set; }

        ///<summary>
        /// Botão de confirmação, que depende da implementação da ViewModel
        ///</summary>
        public override System.Windows.Input.ICommand BtnConfirmar =>this.comandoBtnConfirmar;
        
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
        /// The view is popped before Finish is awaited, so navigation has left this screen by the
        /// time the run reports completion to whoever started it.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(Void.Value).WithSync();
        }

        #endregion

    }

}
