/*
 * Drives a screen that lists address entries for disc components and has a button that opens a
 * disc address pop-up. The constructor builds three commands from private task methods, stores the
 * injected pop-up presenter and fills ListaDeTesteEnderecoEletronica with nineteen generated rows.
 * Pressing the sensor button shows its state as pressed, runs the pop-up through the navigation
 * controller and then sets the state back to normal. The back command pops navigation and then
 * finishes this presenter.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.PopUp;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using Verion.Validation;

namespace ElvoNex.Core.ViewModel.Informacao
{
    public class EnderecoDaEletronicaDiscoViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnSensorEnderecoDisco;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EstadosDoBotao estadoBtnSensorEnderecoDisco;

        public EnderecoDaEletronicaDiscoViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog,
            PresenterBase<DiscoEnderecoPopUpViewModel, Void, Void> discoEnderecoPopUp)
            : base(bus, messageDialog, navigationController)
        {
            // Every button property returns one of these readonly fields, so each command is built
            // once here and the view gets the same instance every time.
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.WaitingInputValidated);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.WaitingInputValidated);
            this.comandoBtnSensorEnderecoDisco = new SynchronizedCommand(TaskBtnSensorEnderecoDisco, SynchronizationBehavior.WaitingInputValidated);

            this.DiscoEnderecoPopUp = discoEnderecoPopUp;

            ListaDeTesteEnderecoEletronica = new ObservableCollection<TesteEnderecoEletronica>();

            // Dados de exemplo 
            // Disco
            for (int i = 1; i < 20; i++)
            {
                // For i from 1 to 19 this adds, for example at i = 1, ("Disco", "Disco 1", "GRV:
                // 326498", "249", "Cabo 1"). At i = 19 the third and fourth values are "GRV:
                // 326516" and "268".
                this.ListaDeTesteEnderecoEletronica.Add(new TesteEnderecoEletronica("Disco", $"Disco {i.ToString(CultureInfo.CurrentCulture)}", $"GRV: {(326497 + i).ToString(CultureInfo.CurrentCulture)}", $"{(248 + i).ToString(CultureInfo.CurrentCulture)}", $"Cabo {i.ToString(CultureInfo.CurrentCulture)}"));
            }
        }

        public PresenterBase<DiscoEnderecoPopUpViewModel, Void, Void> DiscoEnderecoPopUp { get; }

        public EstadosDoBotao EstadoBtnSensorEnderecoDisco
        {
            get => this.estadoBtnSensorEnderecoDisco;
            set
            {
                // An equal value returns without raising PropertyChanged, so a repeated assignment
                // does not trigger another view update.
                if (this.estadoBtnSensorEnderecoDisco != value)
                {
                    this.estadoBtnSensorEnderecoDisco = value;
                    OnPropertyChanged(nameof(EstadoBtnSensorEnderecoDisco));
                }
            }
        }

        public ObservableCollection<TesteEnderecoEletronica> ListaDeTesteEnderecoEletronica { get; }

        public ICommand BtnSensorEnderecoDisco { get { return this.comandoBtnSensorEnderecoDisco; } }
        public override ICommand BtnConfirmar { get { return this.comandoBtnConfirmar; } }
        public override ICommand BtnVoltar => this.comandoBtnVoltar;

        private async Task TaskBtnSensorEnderecoDisco()
        {
            // Pressionado stays in place while the pop-up run is awaited. Normal is set again only
            // after the task from RunAsync completes.
            EstadoBtnSensorEnderecoDisco = EstadosDoBotao.Pressionado;
            await NavigationController.RunAsync(DiscoEnderecoPopUp).WithSync();
            EstadoBtnSensorEnderecoDisco = EstadosDoBotao.Normal;
        }

        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            // Pops this screen off navigation first, then completes this presenter's run with
            // Void.Value, since the screen returns no result.
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }

    }
}
