/*
 * Drives the work sensor electronics address screen, which has one button that opens the work
 * sensor pop-up. The constructor creates three commands from private task methods, keeps the
 * injected pop-up presenter and fills ListaDeTesteEnderecoEletronica with nineteen rows labelled
 * "Disco", built the same way as on the disc screen. The sensor command shows its button as
 * pressed for as long as the pop-up run is awaited, then sets it back to normal. Back pops
 * navigation and then finishes the presenter.
 */
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.PopUp;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using Verion.Validation;

namespace ElvoNex.Core.ViewModel.Informacao
{
    public class EnderecoDaEletronicaSensorDeTrabalhoViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnSensorEnderecoTrabalho;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EstadosDoBotao estadoBtnSensorEnderecoTrabalho;

        public EnderecoDaEletronicaSensorDeTrabalhoViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog,
            PresenterBase<SensorDeTrabalhoPopUpViewModel, Void, Void> sensorDeTrabalhoPopUp)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.WaitingInputValidated);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.WaitingInputValidated);
            // All three commands are readonly fields returned by the ICommand properties below, so
            // the view always binds to the same instances.
            this.comandoBtnSensorEnderecoTrabalho = new SynchronizedCommand(TaskBtnSensorEnderecoTrabalho, SynchronizationBehavior.WaitingInputValidated);

            this.SensorDeTrabalhoPopUp = sensorDeTrabalhoPopUp;

            ListaDeTesteEnderecoEletronica = new ObservableCollection<TesteEnderecoEletronica>();

            // Dados de exemplo 
            // Disco
            for (int i = 1; i < 20; i++)
            {
                // With i running from 1 to 19, i = 1 gives "Disco 1", "GRV: 326498", "249" and
                // "Cabo 1", and i = 19 gives "GRV: 326516" and "268".
                this.ListaDeTesteEnderecoEletronica.Add(new TesteEnderecoEletronica("Disco", $"Disco {i.ToString(CultureInfo.CurrentCulture)}", $"GRV: {(326497 + i).ToString(CultureInfo.CurrentCulture)}", $"{(248 + i).ToString(CultureInfo.CurrentCulture)}", $"Cabo {i.ToString(CultureInfo.CurrentCulture)}"));
            }
        }

        public EstadosDoBotao EstadoBtnSensorEnderecoTrabalho
        {
            get => this.estadoBtnSensorEnderecoTrabalho;
            set
            {
                // When the value does not change, no PropertyChanged is raised, so setting the
                // same state twice does not update the view again.
                if (this.estadoBtnSensorEnderecoTrabalho != value)
                {
                    this.estadoBtnSensorEnderecoTrabalho = value;
                    OnPropertyChanged(nameof(EstadoBtnSensorEnderecoTrabalho));
                }
            }
        }

        public PresenterBase<SensorDeTrabalhoPopUpViewModel, Void, Void> SensorDeTrabalhoPopUp { get; }

        public ObservableCollection<TesteEnderecoEletronica> ListaDeTesteEnderecoEletronica { get; }

        public ICommand BtnSensorEnderecoTrabalho { get { return this.comandoBtnSensorEnderecoTrabalho; } }
        public override ICommand BtnConfirmar { get { return this.comandoBtnConfirmar; } }
        public override ICommand BtnVoltar => this.comandoBtnVoltar;

        private async Task TaskBtnSensorEnderecoTrabalho()
        {
            // The button stays Pressionado while the pop-up run is awaited. Normal is restored
            // only once the task from RunAsync completes.
            EstadoBtnSensorEnderecoTrabalho = EstadosDoBotao.Pressionado;
            await NavigationController.RunAsync(SensorDeTrabalhoPopUp).WithSync();
            EstadoBtnSensorEnderecoTrabalho = EstadosDoBotao.Normal;
        }

        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            // Pops this screen first, then completes the presenter's run with Void.Value.
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }
    }
}
