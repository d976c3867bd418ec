/*
 * Backs a system pop-up menu with four buttons, each tied to its own injected presenter:
 * ConfiguracaoDeInstalacao, ConfigurarSensorDeTrabalho, ConfigurarVelocidadeDeTrabalho or
 * InformacaoDoSistema. Every button command follows one sequence. It sets its EstadosDoBotao
 * property to Pressionado, pops this pop-up, runs its presenter with NavigateTo, sets the state
 * back to Normal and calls Finish. The four state properties are bindable and notify only when the
 * value changes. Voltar pops and finishes, and no data is passed to the target presenters.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.Informacao;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Maquina.Mensagens;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
	public class SistemaPopUpViewModel : ModeloApresentacao<Void, Void>
	{
        /// <summary>
        /// Confirm and back commands sit behind the overridden BtnConfirmar and BtnVoltar.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        /// <summary>
        /// One command per menu button, each exposed as an ICommand property further down.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnConfiguracaoDeInstalacao;
        private readonly SynchronizedCommand comandoBtnConfiguracaoSensorDeTrabalho;
        private readonly SynchronizedCommand comandoBtnConfiguracaoVelocidadeDeTrabalho;
		private readonly SynchronizedCommand comandoBtnInformacaoDoSistema;

		//Variavéis de estado 
		private EstadosDoBotao estadoBtnInstalacao;
		/// <summary>
		/// View-bound button states; each is Pressionado from the start of its command until
		/// RunAsync returns, and Normal after that.
		/// </summary>
		private EstadosDoBotao estadoBtnSensorTrabalho;
		private EstadosDoBotao estadoBtnVelocidadeTrabalho;
		private EstadosDoBotao estadoBtnInformacaoSistema;

        
		public SistemaPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog,
										PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void> configuracaoDeInstalacao,
										PresenterBase<ConfigurarSensorDeTrabalhoViewModel, Void, Void> configurarSensorDeTrabalho,
										PresenterBase<ConfigurarVelocidadeDeTrabalhoViewModel, Void, Void> configurarVelocidadeDeTrabalho,
										PresenterBase<InformacaoDoSistemaViewModel, Void, Void> informacaoDoSistema) : base(bus, messageDialog, navigationController)
		{	
			// All six commands share the same construction and differ only in the task they run.
			comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Asynchronous, true);
			comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Asynchronous, true);

			comandoBtnConfiguracaoDeInstalacao = new SynchronizedCommand(TaskBtnConfiguracaoDeInstalacao, SynchronizationBehavior.Asynchronous, true);
			comandoBtnConfiguracaoSensorDeTrabalho = new SynchronizedCommand(TaskBtnConfiguracaoSensorDeTrabalho, SynchronizationBehavior.Asynchronous, true);
			comandoBtnConfiguracaoVelocidadeDeTrabalho = new SynchronizedCommand(TaskBtnConfiguracaoVelocidadeDeTrabalho, SynchronizationBehavior.Asynchronous, true);
			comandoBtnInformacaoDoSistema = new SynchronizedCommand(TaskBtnInformacaoDoSistema, SynchronizationBehavior.Asynchronous, true);
			
			// Kept for the command tasks, which pass each presenter to
			// NavigationController.RunAsync after popping this pop-up.
			ConfiguracaoDeInstalacao = configuracaoDeInstalacao;
			ConfigurarSensorDeTrabalho = configurarSensorDeTrabalho;
			ConfigurarVelocidadeDeTrabalho = configurarVelocidadeDeTrabalho;
			InformacaoDoSistema = informacaoDoSistema;

		}
        public override ICommand BtnConfirmar => comandoBtnConfirmar; // no implementado para este caso
		public override ICommand BtnVoltar => comandoBtnVoltar;
		public PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void> ConfiguracaoDeInstalacao { get; }
		public PresenterBase<ConfigurarSensorDeTrabalhoViewModel, Void, Void> ConfigurarSensorDeTrabalho { get; }
		public PresenterBase<ConfigurarVelocidadeDeTrabalhoViewModel, Void, Void> ConfigurarVelocidadeDeTrabalho { get; }
		public PresenterBase<InformacaoDoSistemaViewModel, Void, Void> InformacaoDoSistema { get; }

		// Variaveis de estado
		
		public EstadosDoBotao ConfiguracaoEstadoBtnInstalacao
		{
			get => estadoBtnInstalacao;
			set
			{
				// Equality guard: setting Pressionado twice in a row raises OnPropertyChanged only
				// the first time.
				if (estadoBtnInstalacao == value) return;
				estadoBtnInstalacao = value;
				OnPropertyChanged(nameof(ConfiguracaoEstadoBtnInstalacao));
			}
		}

		public EstadosDoBotao ConfiguracaoEstadoBtnSensorTrabalho
		{
			get => estadoBtnSensorTrabalho;
			set
			{
				if (estadoBtnSensorTrabalho == value) return;
				estadoBtnSensorTrabalho = value;
				OnPropertyChanged(nameof(ConfiguracaoEstadoBtnSensorTrabalho));
			}
		}

		public EstadosDoBotao ConfiguracaoEstadoBtnVelocidadeTrabalho
		{
			get => estadoBtnVelocidadeTrabalho;
			set
			{
				if (estadoBtnVelocidadeTrabalho == value) return;
				estadoBtnVelocidadeTrabalho = value;
				OnPropertyChanged(nameof(ConfiguracaoEstadoBtnVelocidadeTrabalho));
			}
		}
		public EstadosDoBotao ConfiguracaoEstadoBtnInformacaoSistema
		{
			get => estadoBtnInformacaoSistema;
			set
			{
				if (estadoBtnInformacaoSistema == value) return;
				estadoBtnInformacaoSistema = value;
				OnPropertyChanged(nameof(ConfiguracaoEstadoBtnInformacaoSistema));
			}
		}
		
		
		// Comandos para Botões de estado , apenas para virem como interface de commando para as bases
		public ICommand BtnConfiguracaoDeInstalacao => comandoBtnConfiguracaoDeInstalacao;
		public ICommand BtnConfiguracaoSensorDeTrabalho => comandoBtnConfiguracaoSensorDeTrabalho;
		public ICommand BtnConfiguracaoVelocidadeDeTrabalho => comandoBtnConfiguracaoVelocidadeDeTrabalho;
        public ICommand BtnInformacaoDoSistema => comandoBtnInformacaoDoSistema;


        /// <summary>
        /// Back pops the pop-up and finishes without changing any button state.
        /// </summary>
        private async Task TaskBtnVoltar()
		{
			await NavigationController.PopAsync()
				.WithSync();
			await Finish(Void.Value).WithSync(); // obrigatorio
		}

		private Task TaskBtnConfirmar()
		{
			return Task.CompletedTask;
		}

		private async Task TaskBtnConfiguracaoDeInstalacao()
		{	
			// Pressionado is set before the first await, so the view shows the pressed state for
			// the whole pop-and-navigate sequence.
			ConfiguracaoEstadoBtnInstalacao = EstadosDoBotao.Pressionado;
			// Awaiting both calls fixes their order: the pop-up leaves the stack first, then
			// ConfiguracaoDeInstalacao runs.
			await NavigationController.PopAsync()
				.WithSync();
			await NavigationController.RunAsync(ConfiguracaoDeInstalacao, NavigationAction.NavigateTo)
				.WithSync();

			// ao término da execução o estado do Action é voltado normal
			ConfiguracaoEstadoBtnInstalacao = EstadosDoBotao.Normal;
			// Runs after the state is reset; if PopAsync or RunAsync throws, the state stays
			// Pressionado and Finish is not reached.
			await Finish(Void.Value).WithSync(); // obrigatorio
		}
		/// <summary>
		/// Same sequence as TaskBtnConfiguracaoDeInstalacao, with the ConfigurarSensorDeTrabalho
		/// presenter and its state.
		/// </summary>
		private async Task TaskBtnConfiguracaoSensorDeTrabalho()
		{
			ConfiguracaoEstadoBtnSensorTrabalho = EstadosDoBotao.Pressionado;

			await NavigationController.PopAsync()
				.WithSync();
			await NavigationController.RunAsync(ConfigurarSensorDeTrabalho, NavigationAction.NavigateTo)
				.WithSync();

			ConfiguracaoEstadoBtnSensorTrabalho = EstadosDoBotao.Normal;
			await Finish(Void.Value).WithSync(); // obrigatorio
		}
		/// <summary>
		/// Same sequence, with the ConfigurarVelocidadeDeTrabalho presenter and its state.
		/// </summary>
		private async Task TaskBtnConfiguracaoVelocidadeDeTrabalho()
		{
			ConfiguracaoEstadoBtnVelocidadeTrabalho = EstadosDoBotao.Pressionado;

			await NavigationController.PopAsync()
				.WithSync();
			await NavigationController.RunAsync(ConfigurarVelocidadeDeTrabalho, NavigationAction.NavigateTo)
				.WithSync();

			ConfiguracaoEstadoBtnVelocidadeTrabalho = EstadosDoBotao.Normal;
			await Finish(Void.Value).WithSync(); // obrigatorio
		}

		/// <summary>
		/// Same sequence, with the InformacaoDoSistema presenter and its state.
		/// </summary>
		private async Task TaskBtnInformacaoDoSistema()
		{
			ConfiguracaoEstadoBtnInformacaoSistema = EstadosDoBotao.Pressionado;

			await NavigationController.PopAsync()
				.WithSync();
			await NavigationController.RunAsync(InformacaoDoSistema, NavigationAction.NavigateTo)
				.WithSync();
			// ao término da execução o estado do Action é voltado normal
			ConfiguracaoEstadoBtnInformacaoSistema = EstadosDoBotao.Normal;
			await Finish(Void.Value).WithSync(); // obrigatorio
		}
	}

}
