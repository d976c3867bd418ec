/*
 * Offers two fixed lists of selectable addresses as strings and keeps the selected entry of each
 * as an int, converting with the current culture in both directions. The constructor fills both
 * lists and preselects their first entries. The back command pops navigation and then finishes
 * with no result.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.Configuracao
{
	public class ConfiguracaoDeEnderecoViewModel : ModeloApresentacao<Verion.Void, Verion.Void>
	{
		private readonly SynchronizedCommand comandoBtnConfirmar;
		private readonly SynchronizedCommand comandoBtnVoltar;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int produto;

		public ConfiguracaoDeEnderecoViewModel(
			Bus bus,
			NavigationController navigationController,
			MessageDialog messageDialog)
			: base(bus, messageDialog, navigationController)
		{
			comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.HideAndBlock, true);
			comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.HideAndBlock, true);

			ListaDeEnderecosModulo = new ObservableCollection<string>();
			// The upper bound is excluded, so this gives twelve entries, "2548791" through
			// "2548802", formatted with the same culture the getter uses so the selection text
			// matches a list entry.
			for (var i = 2548791; i < 2548803; i++)
			{
				ListaDeEnderecosModulo.Add(i.ToString(CultureInfo.CurrentCulture));
			}

			// The field is written directly, bypassing the setter, so no change notification fires
			// during construction; 2548791 is the list's first entry.
			enderecoModuloSelecionado = 2548791;
			ListaDeEnderecosSaida = new ObservableCollection<string>();
			// Same pattern: twelve entries, "548" through "559", with 548 preselected below.
			for (var i = 548; i < 560; i++)
			{
				ListaDeEnderecosSaida.Add(i.ToString(CultureInfo.CurrentCulture));
			}

			enderecoSaidaSelecionado = 548;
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
				// The getter's text is compared ordinally with the incoming value, so only
				// different text reaches int.Parse; a null or non-numeric value throws there,
				// leaving the field and the notification untouched.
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
