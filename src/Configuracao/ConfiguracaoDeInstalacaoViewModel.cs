/*
 * Lets the user choose installation options and opens child configuration pages for product, work
 * sensor and distribution disc. The checkbox setters toggle flags on the shared controller's
 * TipoControladorClone working copy, and each setter also drives a button state the view binds to.
 * Confirm copies the working copy into TipoControlador, while back copies TipoControlador over the
 * working copy, discarding the edits; both then pop navigation and finish with no result. Child
 * pages run through the injected presenters, appended to navigation, and their button shows as
 * pressed until they return.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Enums;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.ControladorDoFertil;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.Configuracao
{
	public class ConfiguracaoDeInstalacaoViewModel : ModeloApresentacao<Verion.Void, Verion.Void>
	{
		private readonly SynchronizedCommand comandoBtnConfigurarProduto;
		private readonly SynchronizedCommand comandoBtnConfigurarSensorDeTrabalho;
		private readonly SynchronizedCommand comandoBtnConfigurarDisco;
		private readonly SynchronizedCommand comandoBtnConfirmar;
		private readonly SynchronizedCommand comandoBtnVoltar;
		private bool configuracaoControleDiscoCheckBox;
		private bool controleTaxaVariada;
		private bool configuracaoSensorTrabalhoCheckBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ControladorDoFertilViewModel controladorDoFertilViewModel;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EstadosDoBotao configuracaoSensorTrabalhoPressionado;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EstadosDoBotao configuracaoControleDiscoPressionado;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EstadosDoBotao configuracaoProdutoPressionado;

		public ConfiguracaoDeInstalacaoViewModel(
			Bus bus,
			NavigationController navigationController,
			MessageDialog messageDialog,
			PresenterBase<ConfigurarProdutoViewModel, Verion.Void, Verion.Void> configurarProduto,
			PresenterBase<ConfigurarSensorDeTrabalhoViewModel, Verion.Void, Verion.Void> configurarSensorDeTrabalho,
			PresenterBase<ConfigurarControleDoDiscoDistribuicaoViewModel, Verion.Void, Verion.Void> configurarControleDoDiscoDistribuicao,
			ControladorDoFertilViewModel controladorDoFertilViewModel)
			: base(bus, messageDialog, navigationController)
		{
			comandoBtnConfigurarProduto = new SynchronizedCommand(TaskBtnConfigurarProduto, SynchronizationBehavior.HideAndBlock, true);
			comandoBtnConfigurarSensorDeTrabalho = new SynchronizedCommand(TaskBtnConfigurarSensorDeTrabalho, SynchronizationBehavior.HideAndBlock, true);
			comandoBtnConfigurarDisco = new SynchronizedCommand(TaskBtnConfigurarDisco, SynchronizationBehavior.HideAndBlock, true);
			comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.HideAndBlock, true);
			comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.HideAndBlock, true);
			ConfigurarProduto = configurarProduto;
			ConfigurarSensorDeTrabalho = configurarSensorDeTrabalho;
			ConfigurarControleDoDiscoDistribuicao = configurarControleDoDiscoDistribuicao;
			// Going through the setter matters: the field starts false, so assigning true raises
			// the notifications and sets the sensor button to Normal.
			ConfiguracaoSensorTrabalhoCheckBox = true;
			// The field is already false, so this setter returns at its first check without
			// touching any state; that is why the next line sets the disc button to Desabilitado
			// by hand.
			ConfiguracaoControleDiscoCheckBox = false;
			ConfiguracaoControleDiscoPressionado = EstadosDoBotao.Desabilitado;
			// This runs after the checkbox setters, which works only because neither call above
			// reaches the controller; setting the disc checkbox to true earlier in the constructor
			// would dereference a null controller.
			ControladorDoFertilViewModel = controladorDoFertilViewModel;
		}

		public PresenterBase<ConfigurarProdutoViewModel, Verion.Void, Verion.Void> ConfigurarProduto { get; }

		public ControladorDoFertilViewModel ControladorDoFertilViewModel
		{
			get => controladorDoFertilViewModel;
			set
			{
				// Uses object.Equals, so reassigning the same instance raises nothing.
				if (Equals(controladorDoFertilViewModel, value)) return;
				controladorDoFertilViewModel = value;
				OnPropertyChanged();
			}
		}

		public PresenterBase<ConfigurarSensorDeTrabalhoViewModel, Verion.Void, Verion.Void> ConfigurarSensorDeTrabalho { get; }

		public PresenterBase<ConfigurarControleDoDiscoDistribuicaoViewModel, Verion.Void, Verion.Void> ConfigurarControleDoDiscoDistribuicao { get; }
		
		public EstadosDoBotao ConfiguracaoSensorTrabalhoPressionado
		{
			get => configuracaoSensorTrabalhoPressionado;
			set
			{
				if (configuracaoSensorTrabalhoPressionado == value) return;
				configuracaoSensorTrabalhoPressionado = value;
				OnPropertyChanged();
			}
		}

		public EstadosDoBotao ConfiguracaoControleDiscoPressionado
		{
			get => configuracaoControleDiscoPressionado;
			set
			{
				if (configuracaoControleDiscoPressionado == value) return;
				configuracaoControleDiscoPressionado = value;
				OnPropertyChanged();
			}
		}

		public EstadosDoBotao ConfiguracaoProdutoPressionado
		{
			get => configuracaoProdutoPressionado;
			set
			{
				if (configuracaoProdutoPressionado == value) return;
				configuracaoProdutoPressionado = value;
				OnPropertyChanged();
			}
		}

		public bool ConfiguracaoControleDiscoCheckBox
		{
			get => configuracaoControleDiscoCheckBox;
			set
			{
				if (configuracaoControleDiscoCheckBox != value)
				{
					// Example: with a working copy of TaxaVariada, checking the box gives
					// TaxaVariada | ComDisco and sets the disc button to Normal.
					if (value)
					{
						ControladorDoFertilViewModel.TipoControladorClone = ControladorDoFertilViewModel.TipoControladorClone | TipoControlador.ComDisco;
						ConfiguracaoControleDiscoPressionado = EstadosDoBotao.Normal;
					}
					else
					{
						// Unchecking clears the ComDisco bit, which leaves the other flags as they are
						// even when the working copy was reverted while the box stayed checked.
						ControladorDoFertilViewModel.TipoControladorClone = ControladorDoFertilViewModel.TipoControladorClone & ~TipoControlador.ComDisco;
						ConfiguracaoControleDiscoPressionado = EstadosDoBotao.Desabilitado;
					}
					configuracaoControleDiscoCheckBox = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Starts false and is never read back from the working copy, so its first true assignment
		/// ORs in TaxaVariada; if the copy already has that bit, the OR leaves the copy unchanged.
		/// </summary>
		public bool ControleTaxaVariada
		{
			get => controleTaxaVariada;
			set
			{
				if (value != controleTaxaVariada)
				{
					if (value)
					{
						ControladorDoFertilViewModel.TipoControladorClone =
							ControladorDoFertilViewModel.TipoControladorClone | TipoControlador.TaxaVariada;
					}
					else
					{
						// Clears the variable-rate bit, as the disc option does.
						ControladorDoFertilViewModel.TipoControladorClone =
							ControladorDoFertilViewModel.TipoControladorClone & ~TipoControlador.TaxaVariada;
					}

					controleTaxaVariada = value;
					OnPropertyChanged();
				}
			}
		}

		public bool ConfiguracaoSensorTrabalhoCheckBox
		{
			get => configuracaoSensorTrabalhoCheckBox;
			set
			{
				if (value != configuracaoSensorTrabalhoCheckBox)
				{
					configuracaoSensorTrabalhoCheckBox = value;
					OnPropertyChanged();
					// Runs after the field is stored, so the condition reads the new value:
					// checked gives Normal and unchecked gives Desabilitado.
					ConfiguracaoSensorTrabalhoPressionado = configuracaoSensorTrabalhoCheckBox ? EstadosDoBotao.Normal : EstadosDoBotao.Desabilitado;
				}
			}
		}

		public ICommand BtnConfigurarProduto => comandoBtnConfigurarProduto;

		public ICommand BtnConfigurarDisco => comandoBtnConfigurarDisco;

		public override ICommand BtnConfirmar => comandoBtnConfirmar;

		public override ICommand BtnVoltar => comandoBtnVoltar;

		public ICommand BtnConfigurarSensorDeTrabalho => comandoBtnConfigurarSensorDeTrabalho;

		private async Task TaskBtnConfigurarProduto()
		{
			// The button stays Pressionado while the appended child page runs and goes back to
			// Normal once RunAsync completes; if RunAsync throws, the reset is skipped and the
			// state stays Pressionado.
			ConfiguracaoProdutoPressionado = EstadosDoBotao.Pressionado;
			await NavigationController.RunAsync(ConfigurarProduto, NavigationAction.Append).WithSync();
			ConfiguracaoProdutoPressionado = EstadosDoBotao.Normal;
		}

		private async Task TaskBtnConfigurarSensorDeTrabalho()
		{
			ConfiguracaoSensorTrabalhoPressionado = EstadosDoBotao.Pressionado;
			await NavigationController.RunAsync(ConfigurarSensorDeTrabalho, NavigationAction.Append).WithSync();
			ConfiguracaoSensorTrabalhoPressionado = EstadosDoBotao.Normal;
		}

		private async Task TaskBtnConfigurarDisco()
		{
			// After the child page returns, the disc button is set to Normal, the same state a
			// checked disc box sets.
			ConfiguracaoControleDiscoPressionado = EstadosDoBotao.Pressionado;
			await NavigationController.RunAsync(ConfigurarControleDoDiscoDistribuicao, NavigationAction.Append).WithSync();
			ConfiguracaoControleDiscoPressionado = EstadosDoBotao.Normal;
		}

		private async Task TaskBtnConfirmar()
		{
			// The working copy is committed before navigating away, so TipoControlador already
			// holds the new flags when Finish runs.
			ControladorDoFertilViewModel.TipoControlador = ControladorDoFertilViewModel.TipoControladorClone;
			await NavigationController.PopAsync().WithSync();
			await Finish(Verion.Void.Value).WithSync();
		}

		private async Task TaskBtnVoltar()
		{
			// Reverting first clears the discarded flags from the working copy before this page
			// leaves; the checkbox fields on this instance keep whatever the user last set.
			ControladorDoFertilViewModel.TipoControladorClone = ControladorDoFertilViewModel.TipoControlador;
			await NavigationController.PopAsync().WithSync();
			await Finish(Verion.Void.Value).WithSync();
		}
	}
}
