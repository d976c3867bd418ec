/*
 * Backs an oil-flow estimation screen: a hydraulic-motor selector plus three info buttons that
 * each open a modal popup. The constructor builds five SynchronizedCommands, stores the three
 * injected popup presenters, and fills the motor list with four string options. The selection is
 * kept as an int but exposed to the view as a string, with conversion in both directions using the
 * current culture. Each info handler marks its button Pressionado, awaits the modal run of its
 * popup, then sets the button back to Normal. The back command pops the view and then finishes the
 * run.
 */
#region Using

using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.PopUp;
using Void = Verion.Void;

#endregion

namespace ElvoNex.Core.ViewModel.Configuracao
{
    public class EstimarVazaoOleoViewModel : ModeloApresentacao<Void, Void>
    {
        #region Fields

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnImagemInformacaoValorRpm;
        private readonly SynchronizedCommand comandoBtnImagemInformacaoCilindrada;
        private readonly SynchronizedCommand comandoBtnImagemInformacaoVazao;

        /// <summary>
        /// Selection held as an int, so every string the view writes to MotorHidraulicoSelecionado
        /// must parse as an integer.
        /// </summary>
        private int motorHidraulicoSelecionado;

        #endregion

        #region Constructor

        public EstimarVazaoOleoViewModel(
            Bus bus, 
            NavigationController navigationController, 
            MessageDialog messageDialog,
            PresenterBase<AvisoVazaoDeOleoValorRpmPopUpViewModel, Void, Void> avisoVazaoDeOleoValorRpmPopUp,          
            PresenterBase<AvisoVazaoDeOleoCilindradaPopUpViewModel, Void, Void> avisoVazaoDeOleoCilindradaPopUp,
            PresenterBase<AvisoVazaoDeOleoVazaoPopUpViewModel, Void, Void> avisoVazaoDeOleoVazaoPopUp
            ) : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnImagemInformacaoValorRpm = new SynchronizedCommand(this.TaskBtnImagemInformacaoValorRpm, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnImagemInformacaoCilindrada = new SynchronizedCommand(this.TaskBtnImagemInformacaoCilindrada, SynchronizationBehavior.ReturnWhenSynchronized, true);
            this.comandoBtnImagemInformacaoVazao = new SynchronizedCommand(this.TaskBtnImagemInformacaoVazao, SynchronizationBehavior.ReturnWhenSynchronized, true);

            // The presenters are stored once and reused each time their info button is pressed.
            this.AvisoVazaoDeOleoValorRpmPopUp = avisoVazaoDeOleoValorRpmPopUp;
            this.AvisoVazaoDeOleoCilindradaPopUp = avisoVazaoDeOleoCilindradaPopUp;
            this.AvisoVazaoDeOleoVazaoPopUp = avisoVazaoDeOleoVazaoPopUp;

            // Options are strings so that they compare directly against the string
            // MotorHidraulicoSelecionado returns.
            this.ListaDeMotorHidraulico = new ObservableCollection<string>();
            this.ListaDeMotorHidraulico.Add("32");
            this.ListaDeMotorHidraulico.Add("50");
            this.ListaDeMotorHidraulico.Add("80");
            this.ListaDeMotorHidraulico.Add("100");
            // Written to the field directly, so no change notification fires during construction.
            // The value 100 matches the last list entry.
            this.motorHidraulicoSelecionado = 100;
        }

        #endregion

        #region Properties

        public ObservableCollection<string> ListaDeMotorHidraulico { get; }

        ///<summary>
        ///Sistema do motor hidraulico para cálculo da vazão de óleo
        ///</summary>
        public string MotorHidraulicoSelecionado 
        {
            // Formats the stored int with the current culture. For example, a stored 80 reads back
            // as "80", which is the same text as the list entry.
            get => this.motorHidraulicoSelecionado.ToString(System.Globalization.CultureInfo.CurrentCulture);
            set
            {
                // Ordinal comparison against the current formatted value. Picking "100" while 100
                // is selected returns early with no notification, while picking "80" continues to
                // the parse.
                if (string.Equals(this.MotorHidraulicoSelecionado, value, StringComparison.Ordinal))
                    return;
                // int.Parse throws FormatException on text that is not an integer and
                // ArgumentNullException on null, so the field keeps its old value in those cases.
                this.motorHidraulicoSelecionado = int.Parse(value, System.Globalization.CultureInfo.CurrentCulture);
                this.OnPropertyChanged(nameof(this.MotorHidraulicoSelecionado));
            }
        }

        #region PopUps

        public PresenterBase<AvisoVazaoDeOleoValorRpmPopUpViewModel, Void, Void> AvisoVazaoDeOleoValorRpmPopUp { get; }

        public PresenterBase<AvisoVazaoDeOleoCilindradaPopUpViewModel, Void, Void> AvisoVazaoDeOleoCilindradaPopUp { get; }

        public PresenterBase<AvisoVazaoDeOleoVazaoPopUpViewModel, Void, Void> AvisoVazaoDeOleoVazaoPopUp { get; }
        

        /// <summary>
        /// These three button states are plain auto-properties and raise no change notification
        /// when the handlers below set them.
        /// </summary>
        public EstadosDoBotao InforValorRpmPressionado { get; set; }
        public EstadosDoBotao InforCilindradaPressionado { get; set; }
        public EstadosDoBotao InforVazaoPressionado { get; set; }

        #endregion

        ///<summary>
        /// Botão de confirmação, que depende da implementação da ViewModel
        ///</summary>
        public override System.Windows.Input.ICommand BtnConfirmar => this.comandoBtnConfirmar;

        ///<summary>
        /// Botão voltar que sempre redireciona a ação para a última View, esse atributo é único para toda a aplicação
        ///</summary>
        public override System.Windows.Input.ICommand BtnVoltar => this.comandoBtnVoltar;

        public System.Windows.Input.ICommand BtnImagemInformacaoValorRpm => this.comandoBtnImagemInformacaoValorRpm;
        
        public System.Windows.Input.ICommand BtnImagemInformacaoCilindrada => this.comandoBtnImagemInformacaoCilindrada;

        public System.Windows.Input.ICommand BtnImagemInformacaoVazao => this.comandoBtnImagemInformacaoVazao;

        #endregion Properties

        #region Public Methods

        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Private methods
        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync().WithSync();
            await this.Finish(Void.Value).WithSync();
        }
        #endregion

        #region PopUps

        /// <summary>
        /// Marks the button pressed and shows the RPM popup modally. The button is reset to Normal
        /// only after the popup's run completes, and this screen stays open.
        /// </summary>
        private async Task TaskBtnImagemInformacaoValorRpm()
        {
            this.InforValorRpmPressionado = EstadosDoBotao.Pressionado;
            await this.NavigationController.RunAsync(this.AvisoVazaoDeOleoValorRpmPopUp, NavigationAction.PresentModal).WithSync();

            this.InforValorRpmPressionado = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// Same order as the RPM button: mark pressed, await the modal popup, then reset.
        /// </summary>
        private async Task TaskBtnImagemInformacaoCilindrada()
        {
            this.InforCilindradaPressionado = EstadosDoBotao.Pressionado;
            await this.NavigationController.RunAsync(this.AvisoVazaoDeOleoCilindradaPopUp, NavigationAction.PresentModal).WithSync();

            this.InforCilindradaPressionado = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// The flow-rate info button follows the same pressed, await modal, reset sequence. The
        /// button returns to Normal only after AvisoVazaoDeOleoVazaoPopUp's run completes.
        /// </summary>
        private async Task TaskBtnImagemInformacaoVazao()
        {
            this.InforVazaoPressionado = EstadosDoBotao.Pressionado;
            await this.NavigationController.RunAsync(this.AvisoVazaoDeOleoVazaoPopUp, NavigationAction.PresentModal).WithSync();

            this.InforVazaoPressionado = EstadosDoBotao.Normal;
        }

        #endregion
    }
}
