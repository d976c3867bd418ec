/*
 * Backs a pop-up with one menu button that leads to the ConfiguracaoEnderecoSensorDeTrabalho
 * presenter. That button's command pops this pop-up, runs the injected presenter with NavigateTo,
 * then calls Finish. Voltar pops and finishes, and Confirmar completes without acting. Unlike the
 * sibling pop-ups, it passes no product value and keeps no button state.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.ViewModel.Configuracao;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using ElvoNex.Core.Estados;
namespace ElvoNex.Core.ViewModel.PopUp
{
	public class SensorDeTrabalhoPopUpViewModel: ModeloApresentacao<Void, Void>
	{
		private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
         
        private readonly SynchronizedCommand comandoBtnConfigurarEnderecoSensorTrabalho;
		

		public SensorDeTrabalhoPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog,
										PresenterBase<ConfiguracaoEnderecoSensorDeTrabalhoViewModel, Void, Void> configuracaoEnderecoSensorDeTrabalho) : base(bus, messageDialog, navigationController)
		{	
			comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Asynchronous, true);
			comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Asynchronous, true);

			comandoBtnConfigurarEnderecoSensorTrabalho = new SynchronizedCommand(TaskBtnConfigurarEnderecoSensorTrabalho, SynchronizationBehavior.Asynchronous, true);

			// Stored so TaskBtnConfigurarEnderecoSensorTrabalho can pass it to
			// NavigationController.RunAsync.
			ConfiguracaoEnderecoSensorDeTrabalho = configuracaoEnderecoSensorDeTrabalho;
		}
		public PresenterBase<ConfiguracaoEnderecoSensorDeTrabalhoViewModel, Void, Void> ConfiguracaoEnderecoSensorDeTrabalho { get; }
		
		// Comandos para Botões de estado , apenas para virem como interface de commando para as bases
		public ICommand BtnConfigurarEnderecoSensorTrabalho => comandoBtnConfigurarEnderecoSensorTrabalho;

		public override ICommand BtnConfirmar => comandoBtnConfirmar;
		public override ICommand BtnVoltar => comandoBtnVoltar;

		private async Task TaskBtnConfigurarEnderecoSensorTrabalho()
		{
			// Order matters here: the pop-up is removed before the target runs, and Finish is
			// reached only once RunAsync returns. An exception from either call skips Finish.
			await NavigationController.PopAsync()
				.WithSync();
			await NavigationController.RunAsync(ConfiguracaoEnderecoSensorDeTrabalho, NavigationAction.NavigateTo)
				.WithSync();

			await Finish(Void.Value).WithSync(); // obrigatorio
		}	

		/// <summary>
		/// No-op: the returned task is already completed.
		/// </summary>
		private Task TaskBtnConfirmar()
		{
			return Task.CompletedTask;
		}
	
		private async Task TaskBtnVoltar()
		{
			// Back pops the pop-up and then finishes this model's run.
			await NavigationController.PopAsync()
				.WithSync();
			await Finish(Void.Value).WithSync(); // obrigatorio
		}
	}

}
