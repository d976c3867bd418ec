/*
 * Holds editable controller-tuning values for one product as bindable floats, plus an integer
 * product index, and exposes confirm and back commands to the view. Each property setter compares
 * the incoming value with its backing field and raises property-changed only when they differ, so
 * the view hears only real changes. The back command awaits a navigation pop and then completes
 * the presentation with the empty Void result.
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
	public class ConfiguracaoDeControleViewModel : ModeloApresentacao<Verion.Void, Verion.Void>
	{
		/// <summary>
		/// Both commands are built once in the constructor and handed out by the overridden
		/// BtnConfirmar and BtnVoltar properties, so every binding sees the same instance.
		/// </summary>
		private readonly SynchronizedCommand comandoBtnConfirmar;
		private readonly SynchronizedCommand comandoBtnVoltar;
		/// <summary>
		/// The attribute hides these backing fields from the debugger's variable view; the public
		/// properties expose the same values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int produto;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numConstanteProporcional;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numConstanteIntegrativoInvertido;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numConstanteDerivativo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numMaximoIncremento;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numParaNaoAtuarNoControle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numRpmMinimo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numAberturaDaValvulaNaPartida;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numAberturaMaximaDaValvula;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float numAberturaMinimaDaValvula;

		public ConfiguracaoDeControleViewModel(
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

		public float NumConstanteProporcional
		{
			get => numConstanteProporcional;
			set
			{
				// This is an exact float comparison: assigning the stored number again raises
				// nothing, but NaN never equals itself, so assigning NaN always notifies, even
				// when the field already holds NaN.
				if (numConstanteProporcional == value) return;
				numConstanteProporcional = value;
				OnPropertyChanged();
			}
		}

		public float NumConstanteIntegrativoInvertido
		{
			get => numConstanteIntegrativoInvertido;
			set
			{
				if (numConstanteIntegrativoInvertido == value) return;
				numConstanteIntegrativoInvertido = value;
				OnPropertyChanged();
			}
		}

		public float NumConstanteDerivativo
		{
			get => numConstanteDerivativo;
			set
			{
				if (numConstanteDerivativo == value) return;
				numConstanteDerivativo = value;
				OnPropertyChanged();
			}
		}

		public float NumMaximoIncremento
		{
			get => numMaximoIncremento;
			set
			{
				if (numMaximoIncremento == value) return;
				numMaximoIncremento = value;
				OnPropertyChanged();
			}
		}

		public float NumParaNaoAtuarNoControle
		{
			get => numParaNaoAtuarNoControle;
			set
			{
				if (numParaNaoAtuarNoControle == value) return;
				numParaNaoAtuarNoControle = value;
				OnPropertyChanged();
			}
		}

		public float NumRpmMinimo
		{
			get => numRpmMinimo;
			set
			{
				if (numRpmMinimo == value) return;
				numRpmMinimo = value;
				OnPropertyChanged();
			}
		}

		public float NumAberturaDaValvulaNaPartida
		{
			get => numAberturaDaValvulaNaPartida;
			set
			{
				if (numAberturaDaValvulaNaPartida == value) return;
				numAberturaDaValvulaNaPartida = value;
				OnPropertyChanged();
			}
		}

		public float NumAberturaMaximaDaValvula
		{
			get => numAberturaMaximaDaValvula;
			set
			{
				if (numAberturaMaximaDaValvula == value) return;
				numAberturaMaximaDaValvula = value;
				OnPropertyChanged();
			}
		}

		public float NumAberturaMinimaDaValvula
		{
			get => numAberturaMinimaDaValvula;
			set
			{
				if (numAberturaMinimaDaValvula == value) return;
				numAberturaMinimaDaValvula = value;
				OnPropertyChanged();
			}
		}

		public override ICommand BtnConfirmar => comandoBtnConfirmar;

		public override ICommand BtnVoltar => comandoBtnVoltar;

		private Task TaskBtnConfirmar()
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// The pop is awaited before Finish, so the presentation completes only after the
		/// navigation step's task has ended; if PopAsync faults, Finish is never reached.
		/// </summary>
		private async Task TaskBtnVoltar()
		{
			await NavigationController.PopAsync().WithSync();
			await Finish(Verion.Void.Value).WithSync();
		}
	}
}
