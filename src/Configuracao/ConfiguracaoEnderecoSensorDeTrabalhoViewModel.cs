/*
 * Backs a screen where a work sensor's module address and output address are each picked from a
 * fixed list of numbers. Both lists are filled once in the constructor with text built in the
 * current culture. The selections are stored as ints and converted to and from that same text on
 * every get and set, so they match list entries. Back pops the screen and then finishes the run.
 */
using ElvoNex.Core.ViewModel.ControladorDoFertil;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using Void = Verion.Void;

namespace ElvoNex.Core.ViewModel.Configuracao
{
    public class ConfiguracaoEnderecoSensorDeTrabalhoViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        /// <summary>
        /// Stored as an int and exposed only as text; it starts at the first module entry so the
        /// initial selection matches an item in the list.
        /// </summary>
        private int enderecoModuloSelecionado;

        private int enderecoSaidaSelecionado;

        public ConfiguracaoEnderecoSensorDeTrabalhoViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog)
                : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);

            ListaDeEnderecosModulo = new ObservableCollection<string>();
            // The upper bound is exclusive, so this adds twelve entries, 2548791 through 2548802.
            for (var i = 2548791; i < 2548803; i++)
            {
                ListaDeEnderecosModulo.Add(i.ToString(CultureInfo.CurrentCulture));
            }

            // Same value as the first list entry, so the view finds a matching item before any
            // user choice.
            enderecoModuloSelecionado = 2548791;

            ListaDeEnderecosSaida = new ObservableCollection<string>();
            // Also twelve entries, 548 through 559, the bound again being exclusive.
            for (var i = 548; i < 560; i++)
            {
                ListaDeEnderecosSaida.Add(i.ToString(CultureInfo.CurrentCulture));
            }

            enderecoSaidaSelecionado = 548;
        }

        public ObservableCollection<string> ListaDeEnderecosModulo { get; }

        public ObservableCollection<string> ListaDeEnderecosSaida { get; }

        public string EnderecoModuloSelecionado
        {
            get => enderecoModuloSelecionado.ToString(CultureInfo.CurrentCulture);
            set
            {
                // Compares against the getter's current-culture text, so choosing the entry
                // already selected raises no notification.
                if (string.Equals(EnderecoModuloSelecionado, value, StringComparison.Ordinal))
                {
                   return;
                }

                // A string that int.Parse cannot read throws here, before the field or any
                // notification changes.
                enderecoModuloSelecionado = int.Parse(value, CultureInfo.CurrentCulture);
                OnPropertyChanged(nameof(EnderecoModuloSelecionado));
            }
        }

        public string EnderecoSaidaSelecionado
        {
            get => enderecoSaidaSelecionado.ToString(CultureInfo.CurrentCulture);
            set
            {
                if (string.Equals(EnderecoSaidaSelecionado, value, StringComparison.Ordinal))
                {
                    return;
                }

                enderecoSaidaSelecionado = int.Parse(value, CultureInfo.CurrentCulture);
                OnPropertyChanged(nameof(EnderecoSaidaSelecionado));
            }
        }

        public override ICommand BtnConfirmar => comandoBtnConfirmar;

        public override ICommand BtnVoltar => comandoBtnVoltar;

        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes this screen from navigation first, then completes its run with the empty Void
        /// result.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
        }
    }
}
