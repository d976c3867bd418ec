/*
 * Backs a tank-operation pop-up with a single button tied to the EncherTanque presenter. Its
 * command marks OperacaoBtnEstadoEncherTanque Pressionado, pops this pop-up and runs the presenter
 * with NavigateTo. It then resets the state to Normal and calls Finish. Voltar pops and finishes,
 * while Confirmar completes without acting.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Configuracao;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Maquina.Mensagens;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
	public class TanqueRootOperacaoPopUpViewModel : ModeloApresentacao<Void, Void>
	{
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        private readonly SynchronizedCommand comandoBtnEncherTanque;

		//Variavéis de estado 
		private EstadosDoBotao estadoBtnEncherTanque;
	
		public TanqueRootOperacaoPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog,
										PresenterBase<EncherTanqueViewModel, Void, Void> encherTanque) : base(bus, messageDialog, navigationController)
		{	
			comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Asynchronous, true);
			comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Asynchronous, true);

			comandoBtnEncherTanque = new SynchronizedCommand(TaskBtnEncherTanque, SynchronizationBehavior.Asynchronous, true);

			// Kept for TaskBtnEncherTanque, which passes it to NavigationController.RunAsync.
			EncherTanque = encherTanque;
		}
		public PresenterBase<EncherTanqueViewModel, Void, Void> EncherTanque { get; }

		// Variaveis de estado
		public EstadosDoBotao OperacaoBtnEstadoEncherTanque
		{
			get => estadoBtnEncherTanque;
			set
			{
				// Equality guard: assigning the current state again raises no OnPropertyChanged.
				if (estadoBtnEncherTanque == value) return;
				estadoBtnEncherTanque = value;
				OnPropertyChanged(nameof(OperacaoBtnEstadoEncherTanque));
			}
		}
		
		// Comandos para Botões de estado , apenas para virem como interface de commando para as bases
		public override ICommand BtnConfirmar => comandoBtnConfirmar;
		public override ICommand BtnVoltar => comandoBtnVoltar;
        public ICommand BtnEncherTanque => comandoBtnEncherTanque;

		private async Task TaskBtnEncherTanque()
		{
			// The pressed state is set before any await, so it holds through both navigation calls
			// and is cleared only after RunAsync returns.
			OperacaoBtnEstadoEncherTanque = EstadosDoBotao.Pressionado;
			await NavigationController.PopAsync()
				.WithSync();
			await NavigationController.RunAsync(EncherTanque, NavigationAction.NavigateTo)
				.WithSync();

			// ao término da execução o estado do Action é voltado normal
			OperacaoBtnEstadoEncherTanque = EstadosDoBotao.Normal;
			// Reached only when both navigation calls complete; an exception in either leaves the
			// button Pressionado and skips Finish.
			await Finish(Void.Value).WithSync(); // obrigatorio

		}	
	
		/// <summary>
		/// No-op: returns an already completed task.
		/// </summary>
		private Task TaskBtnConfirmar()
		{
			return Task.CompletedTask;
		}
	
		private async Task TaskBtnVoltar()
		{
			// Back pops the pop-up and finishes without changing OperacaoBtnEstadoEncherTanque.
			await NavigationController.PopAsync()
				.WithSync();
			await Finish(Void.Value).WithSync(); // obrigatorio
		}
	}

}
