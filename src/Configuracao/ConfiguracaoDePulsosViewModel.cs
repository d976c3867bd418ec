/*
 * Holds a product index and a motor-sensor pulse count as bindable values, raising
 * property-changed only when a setter receives a value different from the stored one. The back
 * command awaits a navigation pop and then finishes the presentation with no result.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.Configuracao
{
	public class ConfiguracaoDePulsosViewModel : ModeloApresentacao<Verion.Void, Verion.Void>
	{
		private readonly SynchronizedCommand comandoBtnConfirmar;
		private readonly SynchronizedCommand comandoBtnVoltar;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int produto;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numQuantidadePulsosDoSensorMotor;

		public ConfiguracaoDePulsosViewModel(
			Bus bus,
			NavigationController navigationController,
			MessageDialog messageDialog)
			: base(bus, messageDialog, navigationController)
		{
			comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.HideAndBlock, true);
			comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.HideAndBlock, true);
		}

		public int Produto
		{
			get => produto;
			set
			{
				if (produto == value) return;
				produto = value;
				OnPropertyChanged();
			}
		}

		public float NumQuantidadePulsosDoSensorMotor
		{
			get => numQuantidadePulsosDoSensorMotor;
			set
			{
				// This is an exact float comparison: setting the same number again raises nothing,
				// while NaN never compares equal and always notifies.
				if (numQuantidadePulsosDoSensorMotor == value) return;
				numQuantidadePulsosDoSensorMotor = value;
				OnPropertyChanged();
			}
		}

		public override ICommand BtnConfirmar => comandoBtnConfirmar;

		public override ICommand BtnVoltar => comandoBtnVoltar;

		private Task TaskBtnConfirmar()
		{
			return Task.CompletedTask;
		}

		private async Task TaskBtnVoltar()
		{
			// Finish runs only after the pop's task completes, so a faulted pop skips it.
			await NavigationController.PopAsync().WithSync();
			await Finish(Verion.Void.Value).WithSync();
		}
	}
}
