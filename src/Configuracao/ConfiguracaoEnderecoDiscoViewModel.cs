/*
 * Presents two fixed address lists as strings and tracks one selection in each as an int,
 * formatting and parsing with the current culture. The constructor fills both lists and preselects
 * their first entries. The back command pops navigation and then finishes with no result.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.Configuracao
{
	public class ConfiguracaoEnderecoDiscoViewModel : ModeloApresentacao<Verion.Void, Verion.Void>
	{
		private readonly SynchronizedCommand comandoBtnConfirmar;
		private readonly SynchronizedCommand comandoBtnVoltar;

		public ConfiguracaoEnderecoDiscoViewModel(
			Bus bus,
			NavigationController navigationController,
			MessageDialog messageDialog)
			: base(bus, messageDialog, navigationController)
		{
			comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.HideAndBlock, true);
			comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.HideAndBlock, true);

			ListaDeEnderecosModulo = new ObservableCollection<string>();
			// The upper bound is excluded, so this yields twelve strings, "2548791" to "2548802".
			for (var i = 2548791; i < 2548803; i++)
			{
				ListaDeEnderecosModulo.Add(i.ToString(CultureInfo.CurrentCulture));
			}

			enderecoModuloSelecionado = 2548791;
			ListaDeEnderecosSaida = new ObservableCollection<string>();
			// Gives "548" to "559". The field below is written directly, so construction raises no
			// notification and the selection starts on the first entry.
			for (var i = 548; i < 560; i++)
			{
				ListaDeEnderecosSaida.Add(i.ToString(CultureInfo.CurrentCulture));
			}

			enderecoSaidaSelecionado = 548;
		}

		public ObservableCollection<string> ListaDeEnderecosModulo { get; }

		public ObservableCollection<string> ListaDeEnderecosSaida { get; }

		private int enderecoModuloSelecionado;

		private int enderecoSaidaSelecionado;

		public override ICommand BtnConfirmar => comandoBtnConfirmar;

		public override ICommand BtnVoltar => comandoBtnVoltar;

		public string EnderecoModuloSelecionado
		{
			get => enderecoModuloSelecionado.ToString(CultureInfo.CurrentCulture);
			set
			{
				// Comparing against the getter's formatted text skips an unchanged selection;
				// otherwise int.Parse runs, and a value it cannot parse throws before the field or
				// the notification is touched.
				if (string.Equals(EnderecoModuloSelecionado, value, StringComparison.Ordinal)) return;
				enderecoModuloSelecionado = int.Parse(value, CultureInfo.CurrentCulture);
				OnPropertyChanged();
			}
		}

		public string EnderecoSaidaSelecionado
		{
			get => enderecoSaidaSelecionado.ToString(CultureInfo.CurrentCulture);
			set
			{
				if (string.Equals(EnderecoSaidaSelecionado, value, StringComparison.Ordinal)) return;
				enderecoSaidaSelecionado = int.Parse(value, CultureInfo.CurrentCulture);
				OnPropertyChanged();
			}
		}

		private Task TaskBtnConfirmar()
		{
			return Task.CompletedTask;
		}

		private async Task TaskBtnVoltar()
		{
			await NavigationController.PopAsync().WithSync();
			await Finish(Verion.Void.Value).WithSync();
		}
	}
}
