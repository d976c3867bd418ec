/*
 * Drives the product electronics address screen, which shows motors, sensors and cutters for the
 * controller type held by the injected ControladorDoFertilViewModel. The constructor creates four
 * commands, keeps the two pop-up presenters, records the controller type, and adds a fixed pair of
 * cutters and nineteen alternating sample rows. Each time the screen starts running, OnRunStarting
 * rebuilds Sensores and Motores from TipoControladorClone and then hands control to the base
 * class. The motor and cutter commands take the tapped Componete and mark it pressed while its
 * pop-up runs, so the button state lives on each item rather than on this view model.
 */
using ElvoNex.Core.Enums;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.ControladorDoFertil;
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
    public class EnderecoDaEletronicaProdutoViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfiguracaoAvancadaMotor;
        private readonly SynchronizedCommand comandoBtnEnderecoCorte;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TipoControlador controladorOldTmpConfAtual;

        public EnderecoDaEletronicaProdutoViewModel(
            Bus bus,
            NavigationController navigationController,
            MessageDialog messageDialog,
            PresenterBase<MotorConfiguracaoAvancadaPopUpViewModel, Void, Void> motorConfiguracaoAvancadaPopUp,
            PresenterBase<CorteEnderecoPopUpViewModel, Void, Void> cortePopUp,
            ControladorDoFertilViewModel controladorDoFertilViewModel)
            : base(bus, messageDialog, navigationController)
        {
            // This check runs before anything else because the argument's TipoControlador is read
            // a few statements below.
            Requires.NotNull(controladorDoFertilViewModel, nameof(controladorDoFertilViewModel));

            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.WaitingInputValidated);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.WaitingInputValidated);
            // These two commands wrap methods that take an object argument, which they treat as
            // the Componete to act on.
            this.comandoBtnConfiguracaoAvancadaMotor = new SynchronizedCommand(TaskBtnConfiguracaoAvancadaMotor, SynchronizationBehavior.WaitingInputValidated);
            this.comandoBtnEnderecoCorte = new SynchronizedCommand(TaskBtnEnderecoCorte, SynchronizationBehavior.WaitingInputValidated);

            this.MotorConfiguracaoAvancadaPopUp = motorConfiguracaoAvancadaPopUp;
            this.ControladorDoFertilViewModel = controladorDoFertilViewModel;
            this.CortePopUp = cortePopUp;

            Motores = new ObservableCollection<Componete>();
            Sensores = new ObservableCollection<int>();

            // This value is read from TipoControlador once, at construction. OnRunStarting reads
            // TipoControladorClone instead, so later changes to the controller do not update this
            // property by themselves.
            this.ControladorOldTmpConfAtual = controladorDoFertilViewModel.TipoControlador;
            this.Cortadores = new ObservableCollection<Componete>()
            {
                new Componete
                {
                    // The cutter list is fixed at components 1 and 2, each on a
                    // default-constructed IdentidadeMicrocontrolador. Both start in the Normal
                    // state whatever the controller type is.
                    EstadosDoBotao = EstadosDoBotao.Normal,
                    IdentidadeComponente = new Verion.Maquina.Mensagens.ModuloEmbarcado.Componentes.Dados.IdentidadeComponente(new Verion.Maquina.Mensagens.ModuloEmbarcado.Microcontroladores.Dados.IdentidadeMicrocontrolador(), 1),
                },
                new Componete
                {
                    EstadosDoBotao = EstadosDoBotao.Normal,
                    IdentidadeComponente = new Verion.Maquina.Mensagens.ModuloEmbarcado.Componentes.Dados.IdentidadeComponente(new Verion.Maquina.Mensagens.ModuloEmbarcado.Microcontroladores.Dados.IdentidadeMicrocontrolador(), 2),
                }
            };

            ListaDeTesteEnderecoEletronica = new ObservableCollection<TesteEnderecoEletronica>();

            // Dados de exemplo 
            for (int i = 1; i < 20; i++)
            {
                // Odd i adds a "Sensor" row and even i adds a "Comando" row, so of the nineteen
                // rows ten are sensors (1, 3 … 19) and nine are commands (2, 4 … 18). The other
                // values use the same arithmetic; for example, i = 2 gives "GRV: 326499" and
                // "250".
                if (i % 2 == 0)
                {
                    this.ListaDeTesteEnderecoEletronica.Add(new TesteEnderecoEletronica("Comando", $"Comando {i.ToString(CultureInfo.CurrentCulture)}", $"GRV: {(326497 + i).ToString(CultureInfo.CurrentCulture)}", $"{(248 + i).ToString(CultureInfo.CurrentCulture)}", $"Cabo {i.ToString(CultureInfo.CurrentCulture)}"));
                }
                else
                {
                    this.ListaDeTesteEnderecoEletronica.Add(new TesteEnderecoEletronica("Sensor", $"Sensor {i.ToString(CultureInfo.CurrentCulture)}", $"GRV: {(326497 + i).ToString(CultureInfo.CurrentCulture)}", $"{(248 + i).ToString(CultureInfo.CurrentCulture)}", $"Cabo {i.ToString(CultureInfo.CurrentCulture)}"));
                }
            }
        }

        public ControladorDoFertilViewModel ControladorDoFertilViewModel { get; }
        public ObservableCollection<int> Sensores { get; }
        public ObservableCollection<Componete> Motores { get; }
        public ObservableCollection<Componete> Cortadores { get; }
        public PresenterBase<MotorConfiguracaoAvancadaPopUpViewModel, Void, Void> MotorConfiguracaoAvancadaPopUp { get; }
        public PresenterBase<CorteEnderecoPopUpViewModel, Void, Void> CortePopUp { get; }

        public TipoControlador ControladorOldTmpConfAtual
        {
            get => controladorOldTmpConfAtual;
            set
            {
                if (controladorOldTmpConfAtual != value)
                {
                    controladorOldTmpConfAtual = value;
                    OnPropertyChanged(nameof(ControladorOldTmpConfAtual));
                }
            }
        }

        public ObservableCollection<TesteEnderecoEletronica> ListaDeTesteEnderecoEletronica { get; }

        public ICommand BtnConfiguracaoAvancadaMotor { get { return this.comandoBtnConfiguracaoAvancadaMotor; } }
        public ICommand BtnEnderecoCorte { get { return this.comandoBtnEnderecoCorte; } }
        public override ICommand BtnConfirmar { get { return this.comandoBtnConfirmar; } }
        public override ICommand BtnVoltar { get { return this.comandoBtnVoltar; } }

        protected override async Task OnRunStarting(Void input)
        {
            // Clearing first stops a repeated run of this screen from adding entries on top of
            // those from the previous run.
            Sensores.Clear();
            Motores.Clear();
            // ComDoisMotores is tested before ComCorte, so a type that carries both flags takes
            // this branch. The loop runs for i = 1 and 2, so Sensores becomes 1, 2 and Motores
            // gets components 1 and 2.
            if (this.ControladorDoFertilViewModel.TipoControladorClone.HasFlag(TipoControlador.ComDoisMotores))
            {
                for (int i = 1; i < 3; i++)
                {
                    Sensores.Add(i);
                    Motores.Add(new Componete
                    {
                        EstadosDoBotao = EstadosDoBotao.Normal,
                        IdentidadeComponente = new Verion.Maquina.Mensagens.ModuloEmbarcado.Componentes.Dados.IdentidadeComponente(new Verion.Maquina.Mensagens.ModuloEmbarcado.Microcontroladores.Dados.IdentidadeMicrocontrolador(), (byte)i),
                    });
                }
            }
            else if (this.ControladorDoFertilViewModel.TipoControladorClone.HasFlag(TipoControlador.ComCorte))
            {
                // With ComCorte but not ComDoisMotores there are still two sensors, 1 and 2, but a
                // single motor, component 1, added after the loop.
                for (int i = 1; i < 3; i++)
                {
                    Sensores.Add(i);
                }
                Motores.Add(new Componete
                {
                    EstadosDoBotao = EstadosDoBotao.Normal,
                    IdentidadeComponente = new Verion.Maquina.Mensagens.ModuloEmbarcado.Componentes.Dados.IdentidadeComponente(new Verion.Maquina.Mensagens.ModuloEmbarcado.Microcontroladores.Dados.IdentidadeMicrocontrolador(), 1),
                });
            }
            else
            {
                // With neither flag set there is one sensor and one motor, both numbered 1.
                Sensores.Add(1);
                Motores.Add(new Componete
                {
                    EstadosDoBotao = EstadosDoBotao.Normal,
                    IdentidadeComponente = new Verion.Maquina.Mensagens.ModuloEmbarcado.Componentes.Dados.IdentidadeComponente(new Verion.Maquina.Mensagens.ModuloEmbarcado.Microcontroladores.Dados.IdentidadeMicrocontrolador(), 1),
                });
            }

            // The base start logic runs only after both collections have been rebuilt for the
            // current controller type.
            await base.OnRunStarting(input).WithSync();
        }

        private async Task TaskBtnConfiguracaoAvancadaMotor(object motor)
        {
            Componete motorSelecionado = motor as Componete;

            // A null argument, or one that is not a Componete, returns at once without changing
            // any state or opening the pop-up.
            if (motorSelecionado == null)
            {
                return;
            }

            // The state is set on the selected item itself, so only that motor's button is shown
            // as pressed while the advanced configuration pop-up is awaited.
            motorSelecionado.EstadosDoBotao = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync(this.MotorConfiguracaoAvancadaPopUp).WithSync();

            motorSelecionado.EstadosDoBotao = EstadosDoBotao.Normal;
        }

        private async Task TaskBtnEnderecoCorte(object corte)
        {
            Componete corteSelecionado = corte as Componete;

            // A null argument, or one that is not a Componete, returns at once and no cutter is
            // marked.
            if (corteSelecionado == null)
            {
                return;
            }

            corteSelecionado.EstadosDoBotao = EstadosDoBotao.Pressionado;

            // The selected cutter stays Pressionado until the run of the cut address pop-up
            // completes.
            await NavigationController.RunAsync(this.CortePopUp).WithSync();

            corteSelecionado.EstadosDoBotao =  EstadosDoBotao.Normal;
        }


        private Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            // Pops this screen first, then finishes the presenter with Void.Value, because the
            // screen returns no result.
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }
    }
}
