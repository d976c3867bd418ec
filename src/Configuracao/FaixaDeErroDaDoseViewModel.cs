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
    /// <summary>
    /// Screen for the allowed dose error range of a product. Confirming only completes its task,
    /// and going back pops the view and then finishes.
    /// </summary>
    public class FaixaDeErroDaDoseViewModel : ModeloApresentacao<Void, Void>
    {
        #region Fields

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        #endregion

        #region Constructor

        /// <summary>
        /// Both commands are built in the constructor and exposed read-only through BtnConfirmar
        /// and BtnVoltar.
        /// </summary>
        public FaixaDeErroDaDoseViewModel(
            Bus bus, NavigationController navigationController, MessageDialog messageDialog)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.ReturnWhenSynchronized, true);
        }

        #endregion

        #region Properties

        ///<summary>
        ///Número para controlar a mensagem caso o produto fique dentro de certa faixa por um certo tempo
        ///</summary>
        public float NumParaNaoMostrarNaTela { get; set; }

        ///<summary>
        ///Número para controlar a mensagem caso o produto fique dentro de certa faixa por um certo tempo
        ///</summary>
        public float NumParaNaoRegistrarNaTelemetria { get; set; }
        
        public int Produto { get; set; }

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
        /// Pops the view before finishing, so navigation returns to the previous screen before this
        /// presenter reports its Void result.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(Void.Value).WithSync();
        }

        #endregion

    }

}
