/*
 * Backs a product pop-up menu that hands the current Produto number to one of three follow-up
 * presenters. Each menu button has a SynchronizedCommand whose task runs in a fixed order. It
 * copies Produto into the target presenter's model, marks that button Pressionado, pops this
 * pop-up, runs the target with NavigateTo, resets the button to Normal and calls Finish. Produto
 * and the three button states are bindable and notify only on a real change. Voltar pops and
 * finishes, while Confirmar does nothing.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Avaliacao;
using ElvoNex.Core.ViewModel.Configuracao;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Maquina.Mensagens;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
	public class RootProdutoPopUpViewModel : ModeloApresentacao<Void, Void>
	{
        /// <summary>
        /// Confirm and back commands sit behind the overridden BtnConfirmar and BtnVoltar; the
        /// other three are exposed through the public Btn properties further down.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        private readonly SynchronizedCommand comandoBtnAvaliarCalibracao;
        private readonly SynchronizedCommand comandoBtnConfigurarTanque;
        private readonly SynchronizedCommand comandoBtnConfiguracaoAvancada;

		//Variavéis de estado 
		private int produto;
		/// <summary>
		/// Per-button states; each holds the enum's default value until one of the command tasks
		/// assigns it.
		/// </summary>
		private EstadosDoBotao estadoBtnAvaliarCalibracao;
		private EstadosDoBotao estadoBtnConfigurarTanque;
		private EstadosDoBotao estadoBtnConfiguracaoAvancada;
		
		public RootProdutoPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog,
										PresenterBase<AvaliarCalibracaoProdutoViewModel, Void, Void> avaliarCalibracaoProduto,
										PresenterBase<ConfigurarTanqueProdutoViewModel, Void, Void> configurarTanqueProduto,
										PresenterBase<ProdutoRootConfiguracaoAvancadaPopUpViewModel, Void, Void> produtoRootConfiguracaoAvancadaPopUp) : base(bus, messageDialog, navigationController)
		{	
			// Every command is built the same way, with SynchronizationBehavior.Asynchronous and
			// true, and differs only in the task it runs.
			comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Asynchronous, true);
			comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Asynchronous, true);

			comandoBtnAvaliarCalibracao = new SynchronizedCommand(TaskBtnAvaliarCalibracao, SynchronizationBehavior.Asynchronous, true);
			comandoBtnConfigurarTanque = new SynchronizedCommand(TaskBtnConfigurarTanque, SynchronizationBehavior.Asynchronous, true);
			comandoBtnConfiguracaoAvancada = new SynchronizedCommand(TaskBtnConfiguracaoAvancada, SynchronizationBehavior.Asynchronous, true);

			// Kept so the command tasks can write Produto into each presenter's model and later
			// pass the presenter to NavigationController.RunAsync.
			AvaliarCalibracaoProduto = avaliarCalibracaoProduto;
			ConfigurarTanqueProduto = configurarTanqueProduto;
			ProdutoRootConfiguracaoAvancadaPopUp = produtoRootConfiguracaoAvancadaPopUp;
		}
		public PresenterBase<AvaliarCalibracaoProdutoViewModel, Void, Void> AvaliarCalibracaoProduto { get; }
		public PresenterBase<ConfigurarTanqueProdutoViewModel, Void, Void> ConfigurarTanqueProduto { get; }
		public PresenterBase<ProdutoRootConfiguracaoAvancadaPopUpViewModel, Void, Void> ProdutoRootConfiguracaoAvancadaPopUp { get; }

		// Variaveis de estado
		public int Produto
		{
			get => produto;
			set
			{
				// Equality guard: setting 3 and then 3 again raises OnPropertyChanged only once,
				// so bindings refresh only on a real change.
				if (produto == value) return;
				produto = value;
				OnPropertyChanged(nameof(Produto));
			}
		}

		public EstadosDoBotao ConfiguracaoEstadoBtnAvaliarCalibracao
		{
			get => estadoBtnAvaliarCalibracao;
			set
			{
				if (estadoBtnAvaliarCalibracao == value) return;
				estadoBtnAvaliarCalibracao = value;
				OnPropertyChanged(nameof(ConfiguracaoEstadoBtnAvaliarCalibracao));
			}
		}
		public EstadosDoBotao ConfiguracaoEstadoBtnConfigurarTanque
		{
			get => estadoBtnConfigurarTanque;
			set
			{
				if (estadoBtnConfigurarTanque == value) return;
				estadoBtnConfigurarTanque = value;
				OnPropertyChanged(nameof(ConfiguracaoEstadoBtnConfigurarTanque));
			}
		}
		public EstadosDoBotao ConfiguracaoEstadoBtnConfiguracaoAvancada
		{
			get => estadoBtnConfiguracaoAvancada;
			set
			{
				if (estadoBtnConfiguracaoAvancada == value) return;
				estadoBtnConfiguracaoAvancada = value;
				OnPropertyChanged(nameof(ConfiguracaoEstadoBtnConfiguracaoAvancada));
			}
		}
		// Comandos para Botões de estado , apenas para virem como interface de commando para as bases
		public ICommand BtnAvaliarCalibracao => comandoBtnAvaliarCalibracao;
		public ICommand BtnConfigurarTanque=> comandoBtnConfigurarTanque;
        public ICommand BtnConfiguracaoAvancada => comandoBtnConfiguracaoAvancada;

		public override ICommand BtnConfirmar => comandoBtnConfirmar;
		public override ICommand BtnVoltar => comandoBtnVoltar;

		private async Task TaskBtnAvaliarCalibracao()
		{	
			// Produto is copied before navigation so the target model already holds it when
			// RunAsync starts; doing this after RunAsync would leave the model with its previous
			// value during the run.
			AvaliarCalibracaoProduto.ModeloApresentacao.Produto = Produto;
			ConfiguracaoEstadoBtnAvaliarCalibracao = EstadosDoBotao.Pressionado;
			// Both calls are awaited, so the order is fixed: the pop-up leaves the navigation
			// stack first, then the target presenter runs.
			await NavigationController.PopAsync()
				.WithSync();
			await NavigationController.RunAsync(AvaliarCalibracaoProduto, NavigationAction.NavigateTo)
				.WithSync();

			// ao término da execução o estado do Action é voltado normal
			ConfiguracaoEstadoBtnAvaliarCalibracao = EstadosDoBotao.Normal;
			// Reached only after RunAsync returns and the state is reset; if PopAsync or RunAsync
			// throws, the button stays Pressionado and Finish is skipped.
			await Finish(Void.Value).WithSync(); // obrigatorio

		}	
		private async Task TaskBtnConfigurarTanque()
		{
			ConfigurarTanqueProduto.ModeloApresentacao.Produto = Produto;
			ConfiguracaoEstadoBtnConfigurarTanque = EstadosDoBotao.Pressionado;
			await NavigationController.PopAsync()
				.WithSync();
			await NavigationController.RunAsync(ConfigurarTanqueProduto, NavigationAction.NavigateTo)
				.WithSync();

			ConfiguracaoEstadoBtnConfigurarTanque = EstadosDoBotao.Normal;
			await Finish(Void.Value).WithSync(); // obrigatorio
		}
		private async Task TaskBtnConfiguracaoAvancada()
		{
			// Same sequence as TaskBtnAvaliarCalibracao, but with the
			// ProdutoRootConfiguracaoAvancadaPopUp presenter and its own button state.
			ProdutoRootConfiguracaoAvancadaPopUp.ModeloApresentacao.Produto = Produto;
			ConfiguracaoEstadoBtnConfiguracaoAvancada = EstadosDoBotao.Pressionado;
			await NavigationController.PopAsync()
				.WithSync();
			await NavigationController.RunAsync(ProdutoRootConfiguracaoAvancadaPopUp, NavigationAction.NavigateTo)
				.WithSync();

			ConfiguracaoEstadoBtnConfiguracaoAvancada = EstadosDoBotao.Normal;
			await Finish(Void.Value).WithSync(); // obrigatorio
		}

		/// <summary>
		/// Confirm has no action here: the task is already complete and neither navigates nor calls
		/// Finish.
		/// </summary>
		private Task TaskBtnConfirmar()
		{
			return Task.CompletedTask;
		}
	
		private async Task TaskBtnVoltar()
		{
			// Back pops the pop-up and finishes without touching Produto or any button state.
			await NavigationController.PopAsync()
				.WithSync();
			await Finish(Void.Value).WithSync(); // obrigatorio
		}
	}

}
