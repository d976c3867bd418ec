/*
 * Runs a root screen that switches between operation, configuration and navigation views, shows
 * clock and tractor readings, keeps the map guide settings and opens modal pop-ups from buttons.
 * The constructor wires each command to a private task method, stores the pop-up presenters, and
 * sets the starting screen, title and tank value. Run must then be called to start the clock and
 * tractor services, subscribe to their events and select the operation screen. Pop-up commands
 * mark a button state as pressed, await the navigation controller running the presenter, then
 * reset the state. Dispose stops the services and releases every command.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.Enums;
using ElvoNex.Core.Workers;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.ControladorDoFertil;
using ElvoNex.Core.ViewModel.PopUp;
using ElvoNex.Core.ViewModel.Teste;
using ElvoNex.Core.ViewModel.Avaliacao;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using Verion.Aplicacao.Login.Aplicacao.Login;
using Void = Verion.Void;

namespace ElvoNex.Core.ViewModel
{
    /// <summary>
    /// Finish is called with Void.Value, which matches the Void type arguments of the base model.
    /// </summary>
    public class RootViewModel : ModeloApresentacao<Void, Void>
    {
        #region Field
        /// <summary>
        /// Clock source, started in Run. Its DataAtualizada event feeds DataAtual, and it is
        /// stopped in Dispose.
        /// </summary>
        private readonly ServicoRelogio servicoRelogio;
        /// <summary>
        /// Tractor source, started in Run. Its three events are averaged into VelocidadeAtual,
        /// AreaAtual and ProdutividadeAtual.
        /// </summary>
        private readonly ServicoTrator servicoTrator;
        /// <summary>
        /// Backing for TankCurrent. It is set to 12 in the constructor and is not changed anywhere
        /// else in this class.
        /// </summary>
        private float tankCurrent;
        /// <summary>
        /// Backing for ControladorOldTmpConfAtual. It holds the controller type read once in the
        /// constructor, and this class does not refresh it afterwards.
        /// </summary>
        private TipoControlador controladorOldTmpConfAtual;
        /// <summary>
        /// Backing for TelaSelecionada. After construction, only the three navigation tasks change
        /// it.
        /// </summary>
        private EnumTelaRoot telaSelecionada;
        /// <summary>
        /// Screen title shown next to TelaSelecionada. Each navigation task sets it to a fixed
        /// string.
        /// </summary>
        private string titulo;
        private bool aplicacaoLigada;
        /// <summary>
        /// Zoom step of the guide view. TaskGuideZoom refuses further steps in a direction once the
        /// value has reached 20 or -20.
        /// </summary>
        private int guideZoom;
        private byte guiderPerspectiva;
        private byte guideModoNavegacao;
        private DateTime dataAtual;
        /// <summary>
        /// These three readings hold smoothed values, not the latest raw reading from the tractor
        /// service.
        /// </summary>
        private double velocidadeAtual;
        private double areaAtual;
        private double produtividadeAtual;
        /// <summary>
        /// Each command wraps one private task method below, and all of them are disposed in
        /// Dispose.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoNavegarOperacao;
        private readonly SynchronizedCommand comandoNavegarConfiguracao;
        private readonly SynchronizedCommand comandoNavegarNavegacao;
        private readonly SynchronizedCommand comandoBtnOperacaoPower;
        private readonly SynchronizedCommand comandoBtnConfiguracaoPower;
        private readonly SynchronizedCommand comandoBtnPopUpConfiguracaoSistema;
        private readonly SynchronizedCommand comandoBtnPopUpGps;
        private readonly SynchronizedCommand comandoBtnDoseTeorica;
        private readonly SynchronizedCommand comandoBtnTesteCalibracao;
        private readonly SynchronizedCommand comandoBtnTesteRpmMaximo;
        private readonly SynchronizedCommand comandoBtnAvaliarCalibracao;
        private readonly SynchronizedCommand comandoBtnTanqueDoProduto;
        private readonly SynchronizedCommand comandoBtnControlador;
        private readonly SynchronizedCommand comandoBtnMotores;
        private readonly SynchronizedCommand comandoBtnCorte;
        private readonly SynchronizedCommand comandoBtnDisco;
        private readonly SynchronizedCommand comandoBtnProduto;
        private readonly SynchronizedCommand comandoBtnTanqueOperacao;
        private readonly SynchronizedCommand comandoBtnSair;
        private readonly SynchronizedCommand comandoGuideZoom;
        private readonly SynchronizedCommand comandoGuidePerspectiva;
        private readonly SynchronizedCommand comandoGuideModoNavegacao;
        /// <summary>
        /// Visual state of each button. Pop-up tasks set it to Pressionado while their pop-up runs
        /// and back to Normal afterwards.
        /// </summary>
        private EstadosDoBotao configuracaoEstadoBtnSistema;
        private EstadosDoBotao configuracaoEstadoBtnGps;
        private EstadosDoBotao configuracaoEstadoBtnDoseTeorica;
        private EstadosDoBotao operacaoEstadoBtnDoseTeorica;
        private EstadosDoBotao configuracaoEstadoBtnTesteCalibracao;
        private EstadosDoBotao configuracaoEstadoBtnTesteRpmMaximo;
        private EstadosDoBotao configuracaoEstadoBtnAvaliarCalibracao;
        private EstadosDoBotao configuracaoEstadoBtnTanqueProduto;
        private EstadosDoBotao configuracaoEstadoBtnControlador;
        private EstadosDoBotao configuracaoEstadoBtnMotor1;
        private EstadosDoBotao configuracaoEstadoBtnMotor2;
        private EstadosDoBotao configuracaoEstadoBtnCorte;
        private EstadosDoBotao configuracaoEstadoBtnDisco;
        private EstadosDoBotao configuracaoEstadoBtnProduto1;
        private EstadosDoBotao operacaoEstadoBtnTanque;
        /// <summary>
        /// Set by Run, and used by TaskBtnSair to choose between ending the process and finishing
        /// this model. Before Run is called it keeps the bool default of false.
        /// </summary>
        private bool fecharAppBtnSair;
        #endregion
        #region id
        /// <summary>
        /// Source of the controller type that the constructor reads into
        /// ControladorOldTmpConfAtual.
        /// </summary>
        public ControladorDoFertilViewModel ControladorDoFertilViewModel { get; }
        public SessaoUsuario SessaoUsuario { get; }
        #endregion
        #region Constructor
        public RootViewModel(Bus bus,
                             NavigationController navigationController,
                             MessageDialog messageDialog,
                             PresenterBase<DoseTeoricaViewModel, Void, Void> doseTeorica,
                             PresenterBase<ConfigurarTanqueProdutoViewModel, Void, Void> configurarTanqueProduto,
                             PresenterBase<TesteDeCalibracaoSecaoViewModel, Void, Void> testeDeCalibracaoSecao,
                             PresenterBase<TesteDeRpmMaximoSecaoViewModel, Void, Void> testeDeRpmMaximoSecao,
                             PresenterBase<AvaliarCalibracaoSecaoViewModel, Void, Void> avaliarCalibracaoSecao,
                             PresenterBase<GpsPopUpViewModel, Void, Void> gpsPopUp,
                             PresenterBase<SistemaPopUpViewModel, Void, Void> sistemaPopUp,
                             PresenterBase<ControladorRootPopUpViewModel, Void, Void> controladorRootPopUp,
                             PresenterBase<MotorRootPopUpViewModel, Void, Void> motorRootPopUp,
                             PresenterBase<RootDiscoPopUpViewModel, Void, Void> rootDiscoPopUp,
                             PresenterBase<RootCortePopUpViewModel, Void, Void> rootCortePopUp,
                             PresenterBase<RootProdutoPopUpViewModel, Void, Void> rootProdutoPopUp,
                             PresenterBase<TanqueRootOperacaoPopUpViewModel, Void, Void> tanqueRootOperacaoPopUp,
                             PresenterBase<MotorConfiguracaoAvancadaPopUpViewModel, Void, Void> motorConfiguracaoAvancadaPopUp,
                             ServicoRelogio servicoRelogio,
                             ServicoTrator servicoTrator,
                             ControladorDoFertilViewModel controladorDoFertilViewModel,
                             SessaoUsuario sessaoUsuario)
            : base(bus, messageDialog, navigationController)
        {
            // Each command forwards to the matching private method. The fields are readonly, so
            // these are the only command instances for the model's lifetime.
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoNavegarOperacao = new SynchronizedCommand(TaskNavegarOperacao);
            comandoNavegarConfiguracao = new SynchronizedCommand(TaskNavegarConfiguracao);
            comandoNavegarNavegacao = new SynchronizedCommand(TaskNavegarNavegacao);
            comandoBtnOperacaoPower = new SynchronizedCommand(TaskBtnOperacaoPower);
            comandoBtnConfiguracaoPower = new SynchronizedCommand(TaskBtnConfiguracaoPower);
            comandoBtnPopUpConfiguracaoSistema = new SynchronizedCommand(TaskBtnPopUpConfiguracaoSistema);
            comandoBtnPopUpGps = new SynchronizedCommand(TaskBtnPopUpGps);
            comandoBtnDoseTeorica = new SynchronizedCommand(TaskBtnDoseTeorica);
            comandoBtnTesteCalibracao = new SynchronizedCommand(TaskBtnTesteCalibracao);
            comandoBtnTesteRpmMaximo = new SynchronizedCommand(TaskBtnTesteRpmMaximo);
            comandoBtnAvaliarCalibracao = new SynchronizedCommand(TaskBtnAvaliarCalibracao);
            comandoBtnTanqueDoProduto = new SynchronizedCommand(TaskBtnTanqueDoProduto);
            comandoBtnControlador = new SynchronizedCommand(TaskBtnControlador);
            comandoBtnMotores = new SynchronizedCommand(TaskBtnMotores);
            comandoBtnCorte = new SynchronizedCommand(TaskBtnCorte);
            comandoBtnDisco = new SynchronizedCommand(TaskBtnDisco);
            comandoBtnProduto = new SynchronizedCommand(TaskBtnProduto);
            comandoBtnTanqueOperacao = new SynchronizedCommand(TaskBtnTanqueOperacao);
            comandoBtnSair = new SynchronizedCommand(TaskBtnSair);
            comandoGuideZoom = new SynchronizedCommand(TaskGuideZoom);
            comandoGuidePerspectiva = new SynchronizedCommand(TaskGuidePerspectiva);
            comandoGuideModoNavegacao = new SynchronizedCommand(TaskGuideModoNavegacao);

            // Presenters are stored as given and later passed to NavigationController.RunAsync.
            // MotorRootPopUp and RootProdutoPopUp also get their model's Produto set before they
            // run.
            this.DoseTeorica = doseTeorica;
            this.ConfigurarTanqueProduto = configurarTanqueProduto;
            this.TesteDeCalibracaoSecao = testeDeCalibracaoSecao;
            this.TesteDeRpmMaximoSecao = testeDeRpmMaximoSecao;
            this.AvaliarCalibracaoSecao = avaliarCalibracaoSecao;
            this.GpsPopUp = gpsPopUp;
            this.SistemaPopUp = sistemaPopUp;
            this.ControladorRootPopUp = controladorRootPopUp;
            this.MotorRootPopUp = motorRootPopUp;
            this.RootDiscoPopUp = rootDiscoPopUp;
            this.RootCortePopUp = rootCortePopUp;
            this.RootProdutoPopUp = rootProdutoPopUp;
            this.TanqueRootOperacaoPopUp = tanqueRootOperacaoPopUp;
            this.MotorConfiguracaoAvancadaPopUp = motorConfiguracaoAvancadaPopUp;
            this.servicoRelogio = servicoRelogio;
            this.servicoTrator = servicoTrator;

            // The field starts at 0, so this assignment counts as a change and raises a
            // notification for TankCurrent.
            TankCurrent = 12f;
            
            // This must be assigned before the next statement reads TipoControlador from the
            // property. In the reverse order the property would still be null and the read would
            // throw.
            this.ControladorDoFertilViewModel = controladorDoFertilViewModel;
            this.SessaoUsuario = sessaoUsuario;

            // This is a snapshot only: this class does not copy later changes of the controller's
            // type.
            ControladorOldTmpConfAtual = ControladorDoFertilViewModel.TipoControlador;

            // Run's final NavegarOperacao call sets the same value, so that later call only
            // changes the title.
            TelaSelecionada = EnumTelaRoot.Operacao;

            // The field starts as null, so this moves it to an empty string and notifies. Run
            // later replaces it with "Operacao".
            Titulo = string.Empty;
        }
        #endregion
        #region Accessor
        /// <summary>
        /// Both overrides return commands whose tasks complete at once without doing anything.
        /// </summary>
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;
        public PresenterBase<DoseTeoricaViewModel, Void, Void> DoseTeorica { get; }
        public PresenterBase<ConfigurarTanqueProdutoViewModel, Void, Void> ConfigurarTanqueProduto { get; }
        public PresenterBase<TesteDeCalibracaoSecaoViewModel, Void, Void> TesteDeCalibracaoSecao { get; }
        public PresenterBase<TesteDeRpmMaximoSecaoViewModel, Void, Void> TesteDeRpmMaximoSecao { get; }
        public PresenterBase<AvaliarCalibracaoSecaoViewModel, Void, Void> AvaliarCalibracaoSecao { get; }
        public PresenterBase<MotorConfiguracaoAvancadaPopUpViewModel, Void, Void> MotorConfiguracaoAvancadaPopUp { get; }
        public PresenterBase<GpsPopUpViewModel, Void, Void> GpsPopUp { get; }
        public PresenterBase<SistemaPopUpViewModel, Void, Void> SistemaPopUp { get; }
        public PresenterBase<ControladorRootPopUpViewModel, Void, Void> ControladorRootPopUp { get; }
        public PresenterBase<RootDiscoPopUpViewModel, Void, Void> RootDiscoPopUp { get; }
        public PresenterBase<RootCortePopUpViewModel, Void, Void> RootCortePopUp { get; }
        public PresenterBase<RootProdutoPopUpViewModel, Void, Void> RootProdutoPopUp { get; }
        public PresenterBase<MotorRootPopUpViewModel, Void, Void> MotorRootPopUp { get; }
        public PresenterBase<TanqueRootOperacaoPopUpViewModel, Void, Void> TanqueRootOperacaoPopUp { get; }
        /// <summary>
        /// Every property below follows the same pattern. It compares with the stored value and
        /// returns on equality; otherwise it stores the value and calls OnPropertyChanged, so
        /// listeners hear only real changes.
        /// </summary>
        public float TankCurrent
        {
            get => tankCurrent;
            set
            {
                // For float, NaN never equals itself, so assigning NaN always notifies, even when
                // NaN is already stored.
                if (tankCurrent == value)
                    return;
                tankCurrent = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Holds the controller type captured in the constructor.
        /// </summary>
        public TipoControlador ControladorOldTmpConfAtual
        {
            get => controladorOldTmpConfAtual;
            set
            {
                if (controladorOldTmpConfAtual == value)
                    return;
                controladorOldTmpConfAtual = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Decides which root screen the view shows. This class sets only three values: Operacao,
        /// Configuracao and Navegacao.
        /// </summary>
        public EnumTelaRoot TelaSelecionada
        {
            get => telaSelecionada;
            set
            {
                if (telaSelecionada == value)
                    return;
                telaSelecionada = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// String == compares content ordinally, so assigning an equal string instance does not
        /// notify. Changing between null and an empty string does notify.
        /// </summary>
        public string Titulo
        {
            get => titulo;
            set
            {
                if (titulo == value)
                    return;
                titulo = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Flipped by both power tasks. Run forces it to false.
        /// </summary>
        public bool AplicacaoLigada
        {
            get => aplicacaoLigada;
            set
            {
                if (aplicacaoLigada == value)
                    return;
                aplicacaoLigada = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Changed by TaskGuideZoom in steps given by the command parameter.
        /// </summary>
        public int GuideZoom
        {
            get => guideZoom;
            set
            {
                if (guideZoom == value)
                    return;
                guideZoom = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Set from an int command parameter cast to byte.
        /// </summary>
        public byte GuiderPerspectiva
        {
            get => guiderPerspectiva;
            set
            {
                if (guiderPerspectiva == value)
                    return;
                guiderPerspectiva = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Toggled between 0 and 1 by TaskGuideModoNavegacao.
        /// </summary>
        public byte GuideModoNavegacao
        {
            get => guideModoNavegacao;
            set
            {
                if (guideModoNavegacao == value)
                    return;
                guideModoNavegacao = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// DateTime equality compares only ticks, so a value with the same ticks but a different
        /// Kind counts as unchanged.
        /// </summary>
        public DateTime DataAtual
        {
            get => dataAtual;
            set
            {
                if (dataAtual == value)
                    return;
                dataAtual = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Running average of speed readings, updated by the handler attached in Run.
        /// </summary>
        public double VelocidadeAtual
        {
            get => velocidadeAtual;
            set
            {
                if (velocidadeAtual == value)
                    return;
                velocidadeAtual = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Averaged the same way as VelocidadeAtual, from the tractor's area event.
        /// </summary>
        public double AreaAtual
        {
            get => areaAtual;
            set
            {
                if (areaAtual == value)
                    return;
                areaAtual = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Averaged the same way, from the tractor's productivity event.
        /// </summary>
        public double ProdutividadeAtual
        {
            get => produtividadeAtual;
            set
            {
                if (produtividadeAtual == value)
                    return;
                produtividadeAtual = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Button state properties. Each one is driven by the pop-up task of the matching name
        /// below.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnSistema
        {
            get => configuracaoEstadoBtnSistema;
            set
            {
                if (configuracaoEstadoBtnSistema == value)
                    return;
                configuracaoEstadoBtnSistema = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnGps
        {
            get => configuracaoEstadoBtnGps;
            set
            {
                if (configuracaoEstadoBtnGps == value)
                    return;
                configuracaoEstadoBtnGps = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnDoseTeorica
        {
            get => configuracaoEstadoBtnDoseTeorica;
            set
            {
                if (configuracaoEstadoBtnDoseTeorica == value)
                    return;
                configuracaoEstadoBtnDoseTeorica = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Set together with ConfiguracaoEstadoBtnDoseTeorica, because one task serves the dose
        /// button on both screens.
        /// </summary>
        public EstadosDoBotao OperacaoEstadoBtnDoseTeorica
        {
            get => operacaoEstadoBtnDoseTeorica;
            set
            {
                if (operacaoEstadoBtnDoseTeorica == value)
                    return;
                operacaoEstadoBtnDoseTeorica = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnTesteCalibracao
        {
            get => configuracaoEstadoBtnTesteCalibracao;
            set
            {
                if (configuracaoEstadoBtnTesteCalibracao == value)
                    return;
                configuracaoEstadoBtnTesteCalibracao = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnTesteRpmMaximo
        {
            get => configuracaoEstadoBtnTesteRpmMaximo;
            set
            {
                if (configuracaoEstadoBtnTesteRpmMaximo == value)
                    return;
                configuracaoEstadoBtnTesteRpmMaximo = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnAvaliarCalibracao
        {
            get => configuracaoEstadoBtnAvaliarCalibracao;
            set
            {
                if (configuracaoEstadoBtnAvaliarCalibracao == value)
                    return;
                configuracaoEstadoBtnAvaliarCalibracao = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnTanqueProduto
        {
            get => configuracaoEstadoBtnTanqueProduto;
            set
            {
                if (configuracaoEstadoBtnTanqueProduto == value)
                    return;
                configuracaoEstadoBtnTanqueProduto = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Pressed while ControladorRootPopUp is open.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnControlador
        {
            get => configuracaoEstadoBtnControlador;
            set
            {
                if (configuracaoEstadoBtnControlador == value)
                    return;
                configuracaoEstadoBtnControlador = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Motor buttons 1 and 2 share one command and one pop-up. The command parameter picks
        /// which of these two states is pressed.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnMotor1
        {
            get => configuracaoEstadoBtnMotor1;
            set
            {
                if (configuracaoEstadoBtnMotor1 == value)
                    return;
                configuracaoEstadoBtnMotor1 = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnMotor2
        {
            get => configuracaoEstadoBtnMotor2;
            set
            {
                if (configuracaoEstadoBtnMotor2 == value)
                    return;
                configuracaoEstadoBtnMotor2 = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnCorte
        {
            get => configuracaoEstadoBtnCorte;
            set
            {
                if (configuracaoEstadoBtnCorte == value)
                    return;
                configuracaoEstadoBtnCorte = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnDisco
        {
            get => configuracaoEstadoBtnDisco;
            set
            {
                if (configuracaoEstadoBtnDisco == value)
                    return;
                configuracaoEstadoBtnDisco = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao ConfiguracaoEstadoBtnProduto1
        {
            get => configuracaoEstadoBtnProduto1;
            set
            {
                if (configuracaoEstadoBtnProduto1 == value)
                    return;
                configuracaoEstadoBtnProduto1 = value;
                OnPropertyChanged();
            }
        }
        public EstadosDoBotao OperacaoEstadoBtnTanque
        {
            get => operacaoEstadoBtnTanque;
            set
            {
                if (operacaoEstadoBtnTanque == value)
                    return;
                operacaoEstadoBtnTanque = value;
                OnPropertyChanged();
            }
        }
        public ICommand NavegarConfiguracao => comandoNavegarConfiguracao;
        public ICommand BtnOperacaoPower => comandoBtnOperacaoPower;
        public ICommand BtnConfiguracaoPower => comandoBtnConfiguracaoPower;
        public ICommand BtnPopUpConfiguracaoSistema => comandoBtnPopUpConfiguracaoSistema;
        public ICommand BtnPopUpGps => comandoBtnPopUpGps;
        public ICommand BtnDoseTeorica => comandoBtnDoseTeorica;
        public ICommand BtnTesteCalibracao => comandoBtnTesteCalibracao;
        public ICommand BtnTesteRpmMaximo => comandoBtnTesteRpmMaximo;
        public ICommand BtnAvaliarCalibracao => comandoBtnAvaliarCalibracao;
        public ICommand BtnTanqueDoProduto => comandoBtnTanqueDoProduto;
        public ICommand BtnControlador => comandoBtnControlador;
        public ICommand BtnMotores => comandoBtnMotores;
        public ICommand BtnCorte => comandoBtnCorte;
        public ICommand BtnDisco => comandoBtnDisco;
        public ICommand BtnProduto => comandoBtnProduto;
        public ICommand BtnTanqueOperacao => comandoBtnTanqueOperacao;
        public ICommand BtnSair => comandoBtnSair;
        public ICommand NavegarOperacao => comandoNavegarOperacao;
        public ICommand NavegarNavegacao => comandoNavegarNavegacao;
        public ICommand IGuideZoom => comandoGuideZoom;
        public ICommand IGuidePerspectiva => comandoGuidePerspectiva;
        public ICommand IGuideModoNavegacao => comandoGuideModoNavegacao;
        #endregion
        #region Method
        /// <summary>
        /// Each call starts both services and attaches another set of event handlers, then selects
        /// the operation screen.
        /// </summary>
        public void Run(bool fecharAppBtnSair = true)
        {
            // The default of true means that confirming exit ends the process. Passing false makes
            // the exit path finish this model instead.
            this.fecharAppBtnSair = fecharAppBtnSair;

            servicoRelogio.Start();
            servicoTrator.Start();

            // Each reading is averaged with the current value, which halves the weight of older
            // data. Starting from 0, readings of 10, 10 and 10 give 5, 7.5 and 8.75.
            servicoTrator.VelocidadeAtual += (sender, e) => { VelocidadeAtual = (e + VelocidadeAtual) / 2; };
            servicoTrator.AreaAtual += (sender, e) => { AreaAtual = (e + AreaAtual) / 2; };
            servicoTrator.ProdutividadeAtual += (sender, e) => { ProdutividadeAtual = (e + ProdutividadeAtual) / 2; };
            
            // The application always starts switched off here, whatever earlier toggles left in
            // the flag.
            AplicacaoLigada = false;

            // A named method is used rather than a lambda, so Dispose can remove this handler.
            servicoRelogio.DataAtualizada += AtualizarADataAtual;

            // Runs the navigation task through its command. The screen is already Operacao from
            // the constructor, so the visible effect is the title changing from empty to
            // "Operacao".
            NavegarOperacao.Execute(null);
        }
        protected override void Dispose(bool disposing)
        {
            // The services are stopped before the commands are disposed, and the clock handler
            // added in Run is removed. The tractor handlers are lambdas and stay attached.
            servicoRelogio.DataAtualizada -= AtualizarADataAtual;
            // The handler is already removed, so a clock update raised while the service stops no
            // longer reaches DataAtual.
            servicoRelogio.Stop();
            servicoTrator.Stop();
            // Commands are released in declaration order, and none of them is used after this
            // point.
            comandoBtnConfirmar.Dispose();
            comandoBtnVoltar.Dispose();
            comandoNavegarOperacao.Dispose();
            comandoNavegarConfiguracao.Dispose();
            comandoNavegarNavegacao.Dispose();
            comandoBtnOperacaoPower.Dispose();
            comandoBtnConfiguracaoPower.Dispose();
            comandoBtnPopUpConfiguracaoSistema.Dispose();
            comandoBtnPopUpGps.Dispose();
            comandoBtnDoseTeorica.Dispose();
            comandoBtnTesteCalibracao.Dispose();
            comandoBtnTesteRpmMaximo.Dispose();
            comandoBtnAvaliarCalibracao.Dispose();
            comandoBtnTanqueDoProduto.Dispose();
            comandoBtnControlador.Dispose();
            comandoBtnMotores.Dispose();
            comandoBtnCorte.Dispose();
            comandoBtnDisco.Dispose();
            comandoBtnProduto.Dispose();
            comandoBtnTanqueOperacao.Dispose();
            comandoBtnSair.Dispose();
            comandoGuideZoom.Dispose();
            comandoGuidePerspectiva.Dispose();
            comandoGuideModoNavegacao.Dispose();

            // Base disposal runs last, after this class has released its own services and
            // commands.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Accepts only a boxed int parameter; a string such as "1" or a null leaves the value
        /// unchanged. In an unchecked context the cast keeps the low byte, so 257 becomes 1.
        /// </summary>
        private Task TaskGuidePerspectiva(object arg)
        {
            if (arg is int perspectiva)
                GuiderPerspectiva = (byte)perspectiva;
            
            return Task.CompletedTask;
        }
        /// <summary>
        /// Any value other than 0 switches to 0, not only 1: a value of 2 becomes 0, and 0 becomes
        /// 1.
        /// </summary>
        private Task TaskGuideModoNavegacao()
        {
            GuideModoNavegacao = GuideModoNavegacao == 0 ? (byte)1 : (byte)0;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Expects the parameter as a string holding a signed step. A non-numeric string or a null
        /// fails TryParse and does nothing, while a non-string parameter makes the cast throw.
        /// </summary>
        private Task TaskGuideZoom(object arg)
        {
            if (int.TryParse((string)arg, out int direcao))
            {
                // A limit only blocks steps in the direction already at or past it: at 20, "+1" is
                // ignored but "-1" gives 19. The check looks at the current value only, so from 19
                // a step of "5" gives 24. A step of "0" passes both checks and leaves the value as
                // it is.
                if(direcao > 0 && GuideZoom >= 20)
                    return Task.CompletedTask;
                else if(direcao < 0 && GuideZoom <= -20)
                    return Task.CompletedTask;
                else
                    GuideZoom += direcao;
            }

            return Task.CompletedTask;
        }
        /// <summary>
        /// Each navigation task sets the screen and its matching title together, and the title
        /// strings are fixed here.
        /// </summary>
        private Task TaskNavegarOperacao()
        {
            TelaSelecionada = EnumTelaRoot.Operacao;
            Titulo = "Operacao";
            return Task.CompletedTask;
        }
        private Task TaskNavegarConfiguracao()
        {
            TelaSelecionada = EnumTelaRoot.Configuracao;
            Titulo = "Configuração";
            return Task.CompletedTask;
        }
        private Task TaskNavegarNavegacao()
        {
            TelaSelecionada = EnumTelaRoot.Navegacao;
            Titulo = "Navegação";
            return Task.CompletedTask;
        }
        /// <summary>
        /// Copies the time from the clock event. DataAtual notifies only if the ticks changed.
        /// </summary>
        private void AtualizarADataAtual(object sender, DateTime e)
        {
            DataAtual = e;
        }
        /// <summary>
        /// These do nothing and back the base class's confirm and back commands.
        /// </summary>
        private Task TaskBtnConfirmar() => Task.CompletedTask;
        private Task TaskBtnVoltar() => Task.CompletedTask;

        #region Task Simulador
        /// <summary>
        /// Both power tasks flip the same AplicacaoLigada flag, so pressing one and then the other
        /// returns it to its starting value.
        /// </summary>
        private Task TaskBtnOperacaoPower()
        {
            AplicacaoLigada = !AplicacaoLigada;
            return Task.CompletedTask;
        }
        private Task TaskBtnConfiguracaoPower()
        {
            AplicacaoLigada = !AplicacaoLigada;
            return Task.CompletedTask;
        }
        #endregion
        #region Task Configurações
        /// <summary>
        /// Shared by the pop-up tasks: the button is marked pressed, the presenter is run through
        /// NavigationController, and Normal is restored once the await returns.
        /// </summary>
        private async Task TaskBtnPopUpConfiguracaoSistema()
        {
            ConfiguracaoEstadoBtnSistema = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(SistemaPopUp).WithSync();

            ConfiguracaoEstadoBtnSistema = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnPopUpGps()
        {
            ConfiguracaoEstadoBtnGps = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(GpsPopUp).WithSync();

            ConfiguracaoEstadoBtnGps = EstadosDoBotao.Normal;
        }
        /// <summary>
        /// One pop-up has two button states, so both screens show the dose button pressed while it
        /// is open.
        /// </summary>
        private async Task TaskBtnDoseTeorica()
        {
            ConfiguracaoEstadoBtnDoseTeorica = EstadosDoBotao.Pressionado;
            OperacaoEstadoBtnDoseTeorica = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(DoseTeorica).WithSync();

            ConfiguracaoEstadoBtnDoseTeorica = EstadosDoBotao.Normal;
            OperacaoEstadoBtnDoseTeorica = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnTesteCalibracao()
        {
            ConfiguracaoEstadoBtnTesteCalibracao = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(TesteDeCalibracaoSecao).WithSync();

            ConfiguracaoEstadoBtnTesteCalibracao = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnTesteRpmMaximo()
        {
            ConfiguracaoEstadoBtnTesteRpmMaximo = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(TesteDeRpmMaximoSecao).WithSync();

            ConfiguracaoEstadoBtnTesteRpmMaximo = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnAvaliarCalibracao()
        {
            ConfiguracaoEstadoBtnAvaliarCalibracao = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(AvaliarCalibracaoSecao).WithSync();

            ConfiguracaoEstadoBtnAvaliarCalibracao = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnTanqueDoProduto()
        {
            ConfiguracaoEstadoBtnTanqueProduto = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(ConfigurarTanqueProduto).WithSync();

            ConfiguracaoEstadoBtnTanqueProduto = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnControlador()
        {
            ConfiguracaoEstadoBtnControlador = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(ControladorRootPopUp).WithSync();

            ConfiguracaoEstadoBtnControlador = EstadosDoBotao.Normal;
        }
        /// <summary>
        /// The parameter is read through ToString, so both 1 and "1" select motor 1. A null
        /// parameter throws on ToString, and text that is not an integer returns with no change.
        /// </summary>
        private async Task TaskBtnMotores(object produto)
        {
            if (!int.TryParse(produto.ToString(), out var nProduto))
                return;

            // Produto is set before the switch, so a value such as 3 is still written to the
            // pop-up model even though no pop-up opens and no button state changes.
            MotorRootPopUp.ModeloApresentacao.Produto = nProduto;

            // Only products 1 and 2 open the shared motor pop-up, and each has its own button
            // state.
            switch (nProduto)
            {
                case 1:
                    ConfiguracaoEstadoBtnMotor1 = EstadosDoBotao.Pressionado;

                    await NavigationController.RunAsync<Void>(MotorRootPopUp).WithSync();

                    ConfiguracaoEstadoBtnMotor1 = EstadosDoBotao.Normal;
                    break;
                case 2:
                    ConfiguracaoEstadoBtnMotor2 = EstadosDoBotao.Pressionado;

                    await NavigationController.RunAsync<Void>(MotorRootPopUp).WithSync();

                    ConfiguracaoEstadoBtnMotor2 = EstadosDoBotao.Normal;
                    break;
            }
        }
        /// <summary>
        /// Cut and disc buttons open their own pop-ups with no parameter, unlike the motor and
        /// product buttons.
        /// </summary>
        private async Task TaskBtnCorte()
        {
            ConfiguracaoEstadoBtnCorte = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(RootCortePopUp).WithSync();

            ConfiguracaoEstadoBtnCorte = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnDisco()
        {
            ConfiguracaoEstadoBtnDisco = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(RootDiscoPopUp).WithSync();

            ConfiguracaoEstadoBtnDisco = EstadosDoBotao.Normal;
        }
        /// <summary>
        /// Parameter handling is the same as in TaskBtnMotores, but only product 1 opens a pop-up.
        /// For 2, Produto is still set and nothing else happens.
        /// </summary>
        private async Task TaskBtnProduto(object produto)
        {
            if (!int.TryParse(produto.ToString(), out var nProduto))
                return;

            RootProdutoPopUp.ModeloApresentacao.Produto = nProduto;

            switch (nProduto)
            {
                case 1:
                    ConfiguracaoEstadoBtnProduto1 = EstadosDoBotao.Pressionado;

                    await NavigationController.RunAsync<Void>(RootProdutoPopUp).WithSync();

                    ConfiguracaoEstadoBtnProduto1 = EstadosDoBotao.Normal;
                    break;
            }
        }
        /// <summary>
        /// Tank button of the operation screen, following the same pressed, await, normal order.
        /// </summary>
        private async Task TaskBtnTanqueOperacao()
        {
            OperacaoEstadoBtnTanque = EstadosDoBotao.Pressionado;

            await NavigationController.RunAsync<Void>(TanqueRootOperacaoPopUp).WithSync();

            OperacaoEstadoBtnTanque = EstadosDoBotao.Normal;
        }
        #endregion
        /// <summary>
        /// Any answer other than Affirmative leaves the application running and does nothing
        /// further.
        /// </summary>
        private async Task TaskBtnSair()
        {
            // The question is shown, and its result is awaited before any choice is made.
            switch (await MessageDialog.ShowQuestionAsync("Deseja sair da aplicação?").WithSync())
            {
                case MessageDialogResult.Affirmative:
                    // Environment.Exit(0) ends the whole process with exit code 0 and does not
                    // return. Otherwise Finish completes this model with Void.Value as its result.
                    if (fecharAppBtnSair)
                        Environment.Exit(0);
                    else
                        await Finish(Void.Value).WithSync();
                    break;
            }
        }
        #endregion
    }
}
