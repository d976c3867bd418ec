/*
 * Runs a popup that sends the user to one of two disk screens: distribution-disk control or disk
 * address. Each child command pops this popup, pushes its presenter modally and finishes the popup
 * once that push task completes. Voltar pops and finishes with nothing opened, and Confirmar
 * completes immediately. No product value is held or passed on, and the child view models receive
 * nothing from this popup.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Configuracao;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using PresenterBaseControleDisco = Verion.Presentation.View.UseCase.PresenterBase<ElvoNex.Core.ViewModel.Configuracao.ConfigurarControleDoDiscoDistribuicaoViewModel, Verion.Void, Verion.Void>;
using PresenterBaseEnderecoDisco = Verion.Presentation.View.UseCase.PresenterBase<ElvoNex.Core.ViewModel.Configuracao.ConfiguracaoEnderecoDiscoViewModel, Verion.Void, Verion.Void>;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class RootDiscoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnControleDiscoDistribuicao;
        private readonly SynchronizedCommand comandoBtnConfiguracaoEnderecoDisco;

        /// <summary>
        /// Both presenters are injected once and reused by their commands on every press.
        /// </summary>
        public RootDiscoPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog,
                                       PresenterBaseControleDisco configurarControleDoDiscoDistribuicao, PresenterBaseEnderecoDisco configuracaoEnderecoDisco) :
            base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.LockExecute, true);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.LockExecute, true);
            comandoBtnControleDiscoDistribuicao = new SynchronizedCommand(TaskBtnControleDiscoDistribuicao, SynchronizationBehavior.LockExecute, true);
            comandoBtnConfiguracaoEnderecoDisco = new SynchronizedCommand(TaskBtnConfiguracaoEnderecoDisco, SynchronizationBehavior.LockExecute, true);
            ConfigurarControleDoDiscoDistribuicao = configurarControleDoDiscoDistribuicao;
            ConfiguracaoEnderecoDisco = configuracaoEnderecoDisco;
        }

        public PresenterBaseControleDisco ConfigurarControleDoDiscoDistribuicao { get; }

        public PresenterBaseEnderecoDisco ConfiguracaoEnderecoDisco { get; }

        /// <summary>
        /// The setter notifies only when the value differs, so assigning the current state raises
        /// no PropertyChanged. The disk address state below follows the same guard.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnControleDiscoDistribuicao
        {
            get => estadoBtnControleDiscoDistribuicao;
            set
            {
                if (estadoBtnControleDiscoDistribuicao == value)
                    return;

                estadoBtnControleDiscoDistribuicao = value;

                OnPropertyChanged();
            }
        }

        public EstadosDoBotao ConfiguracaoEstadoBtnEnderecoDisco
        {
            get => estadoBtnEnderecoDisco;
            set
            {
                if (estadoBtnEnderecoDisco == value)
                    return;

                estadoBtnEnderecoDisco = value;

                OnPropertyChanged();
            }
        }

        private EstadosDoBotao estadoBtnControleDiscoDistribuicao;
        private EstadosDoBotao estadoBtnEnderecoDisco;

        public ICommand BtnControleDiscoDistribuicao => comandoBtnControleDiscoDistribuicao;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;
        /// <summary>
        /// Exposed under the name BtnConfiguracaoDeControle but runs
        /// TaskBtnConfiguracaoEnderecoDisco, so a view binding to that name opens the disk address
        /// screen.
        /// </summary>
        public ICommand BtnConfiguracaoDeControle => comandoBtnConfiguracaoEnderecoDisco;

        /// <summary>
        /// Unlike the product popups, this command sets no button state and passes no product. It
        /// only pops, pushes the distribution-disk control presenter and finishes.
        /// </summary>
        private async Task TaskBtnControleDiscoDistribuicao()
        {
            // Popping before the push keeps this popup from staying beneath the modal child. If
            // either step throws, Finish is not reached.
            await NavigationController.PopAsync().WithSync();
            await NavigationController.RunAsync(ConfigurarControleDoDiscoDistribuicao, NavigationAction.PushModal).WithSync();

            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Same order as the control command, for the disk address presenter.
        /// </summary>
        private async Task TaskBtnConfiguracaoEnderecoDisco()
        {
            await NavigationController.PopAsync().WithSync();
            await NavigationController.RunAsync(ConfiguracaoEnderecoDisco, NavigationAction.PushModal).WithSync();

            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Does nothing. The popup closes only through Voltar or one of the two child commands.
        /// </summary>
        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pops and finishes without opening any child screen.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
        }
    }
}
