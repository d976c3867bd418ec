/*
 * Drives a menu screen whose buttons each push one sub-screen and wait for it to finish. The five
 * sub-screen presenters arrive through the constructor, and the same instances are reused on every
 * press. Each sub-screen handler sets its button's state to Pressionado, awaits
 * NavigationController.RunAsync with a Push, and then sets the state back to Normal. Each state
 * change raises PropertyChanged so the view can restyle the button. Voltar pops this screen and
 * then finishes its own run. Confirmar does nothing.
 */
using ElvoNex.Core.Estados;
using System;
using System.Threading.Tasks;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;
using Void = Verion.Void;

namespace ElvoNex.Core.ViewModel.Avaliacao
{
    /// <summary>
    /// Screen that opens one calibration, speed, dose or section-size sub-screen at a time and
    /// stays open once that sub-screen's run completes.
    /// </summary>
    public class AvaliarCalibracaoSecaoViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// The commands are bound to the handler methods before the presenter properties are
        /// assigned. This is harmless because a handler reads its presenter only when the command
        /// runs, not at construction.
        /// </summary>
        public AvaliarCalibracaoSecaoViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog, PresenterBase<Teste.TesteDeCalibracaoSecaoViewModel, Void, Void> testeDeCalibracaoSecao, PresenterBase<Teste.TesteDeRpmMaximoSecaoViewModel, Void, Void> testeDeRpmMaximoSecao, PresenterBase<Configuracao.ConfigurarVelocidadeDeTrabalhoViewModel, Void, Void> configurarVelocidadeDeTrabalho, PresenterBase<Configuracao.DoseTeoricaViewModel, Void, Void> doseTeorica, PresenterBase<Configuracao.TamanhoDasSecoesViewModel<object, object>, object, object> tamanhoDasSecoes)
            : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnTesteDeCalibracaoSecao = new SynchronizedCommand(TaskBtnTesteDeCalibracaoSecao);
            comandoBtnTesteDeRpmMaximoSecao = new SynchronizedCommand(TaskBtnTesteDeRpmMaximoSecao);
            comandoBtnConfigurarVelocidadeDeTrabalho = new SynchronizedCommand(TaskBtnConfigurarVelocidadeDeTrabalho);
            comandoBtnDoseTeorica = new SynchronizedCommand(TaskBtnDoseTeorica);
            comandoBtnTamanhoDasSecoes = new SynchronizedCommand(TaskBtnTamanhoDasSecoes);

            TesteDeCalibracaoSecao = testeDeCalibracaoSecao;
            TesteDeRpmMaximoSecao = testeDeRpmMaximoSecao;
            ConfigurarVelocidadeDeTrabalho = configurarVelocidadeDeTrabalho;
            DoseTeorica = doseTeorica;
            TamanhoDasSecoes = tamanhoDasSecoes;
        }

        /// <summary>
        /// These are set once in the constructor and passed unchanged to RunAsync on every press,
        /// so repeated presses reopen the same presenter instance.
        /// </summary>
        public PresenterBase<Teste.TesteDeCalibracaoSecaoViewModel, Void, Void> TesteDeCalibracaoSecao { get; }
        public PresenterBase<Teste.TesteDeRpmMaximoSecaoViewModel, Void, Void> TesteDeRpmMaximoSecao { get; }
        public PresenterBase<Configuracao.ConfigurarVelocidadeDeTrabalhoViewModel, Void, Void> ConfigurarVelocidadeDeTrabalho { get; }
        public PresenterBase<Configuracao.DoseTeoricaViewModel, Void, Void> DoseTeorica { get; }
        public PresenterBase<Configuracao.TamanhoDasSecoesViewModel<object, object>, object, object> TamanhoDasSecoes { get; }

        /// <summary>
        /// These back the ICommand properties below, and each one wraps exactly one handler method.
        /// </summary>
        readonly SynchronizedCommand comandoBtnConfirmar;
        readonly SynchronizedCommand comandoBtnVoltar;
        readonly SynchronizedCommand comandoBtnTesteDeCalibracaoSecao;
        readonly SynchronizedCommand comandoBtnTesteDeRpmMaximoSecao;
        readonly SynchronizedCommand comandoBtnConfigurarVelocidadeDeTrabalho;
        readonly SynchronizedCommand comandoBtnDoseTeorica;
        readonly SynchronizedCommand comandoBtnTamanhoDasSecoes;

        /// <summary>
        /// This is the backing field for Produto and starts at 0. In this class only the Produto
        /// setter changes it.
        /// </summary>
        int produto;
        /// <summary>
        /// These start at EstadosDoBotao.Normal, the enum's zero value. The handlers switch them to
        /// Pressionado while a sub-screen is open.
        /// </summary>
        EstadosDoBotao estadoBtnTesteDeCalibracaoSecao;
        EstadosDoBotao estadoBtnTesteDeRpmMaximoSecao;
        EstadosDoBotao estadoBtnVelocidadeDeTrabalho;
        EstadosDoBotao estadoBtnDoseTeorica;
        EstadosDoBotao estadoBtnTamanhoDasSecoes;

        public int Produto
        {
            get => produto;
            set
            {
                // Because of this equality guard, assigning the same value twice, say 3 and then 3
                // again, raises PropertyChanged only once.
                if (value == produto)
                    return;

                produto = value;

                OnPropertyChanged(nameof(Produto));
            }
        }

        /// <summary>
        /// TaskBtnTesteDeCalibracaoSecao sets this to Pressionado while its sub-screen is open and
        /// back to Normal when it finishes.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnTesteDeCalibracaoSecao
        {
            get => estadoBtnTesteDeCalibracaoSecao;
            set
            {
                if (value == estadoBtnTesteDeCalibracaoSecao)
                    return;

                estadoBtnTesteDeCalibracaoSecao = value;

                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnTesteDeCalibracaoSecao));
            }
        }

        /// <summary>
        /// TaskBtnTesteDeRpmMaximoSecao toggles this in the same Pressionado-then-Normal way.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnTesteDeRpmMaximoSecao
        {
            get => estadoBtnTesteDeRpmMaximoSecao;
            set
            {
                if (value == estadoBtnTesteDeRpmMaximoSecao)
                    return;

                estadoBtnTesteDeRpmMaximoSecao = value;

                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnTesteDeRpmMaximoSecao));
            }
        }

        /// <summary>
        /// TaskBtnConfigurarVelocidadeDeTrabalho toggles this, so its name does not match its
        /// handler's name one to one.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnVelocidadeDeTrabalho
        {
            get => estadoBtnVelocidadeDeTrabalho;
            set
            {
                if (value == estadoBtnVelocidadeDeTrabalho)
                    return;

                estadoBtnVelocidadeDeTrabalho = value;

                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnVelocidadeDeTrabalho));
            }
        }

        /// <summary>
        /// TaskBtnDoseTeorica toggles this around its sub-screen run.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnDoseTeorica
        {
            get => estadoBtnDoseTeorica;
            set
            {
                if (value == estadoBtnDoseTeorica)
                    return;

                estadoBtnDoseTeorica = value;

                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnDoseTeorica));
            }
        }

        /// <summary>
        /// TaskBtnTamanhoDasSecoes toggles this around its sub-screen run.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnTamanhoDasSecoes
        {
            get => estadoBtnTamanhoDasSecoes;
            set
            {
                if (value == estadoBtnTamanhoDasSecoes)
                    return;

                estadoBtnTamanhoDasSecoes = value;

                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnTamanhoDasSecoes));
            }
        }

        /// <summary>
        /// Only BtnConfirmar and BtnVoltar override base members. The other five commands are new
        /// to this screen.
        /// </summary>
        public override System.Windows.Input.ICommand BtnConfirmar => comandoBtnConfirmar;
        public override System.Windows.Input.ICommand BtnVoltar => comandoBtnVoltar;
        public System.Windows.Input.ICommand BtnTesteDeCalibracaoSecao => comandoBtnTesteDeCalibracaoSecao;
        public System.Windows.Input.ICommand BtnTesteDeRpmMaximoSecao => comandoBtnTesteDeRpmMaximoSecao;
        public System.Windows.Input.ICommand BtnConfigurarVelocidadeDeTrabalho => comandoBtnConfigurarVelocidadeDeTrabalho;
        public System.Windows.Input.ICommand BtnDoseTeorica => comandoBtnDoseTeorica;
        public System.Windows.Input.ICommand BtnTamanhoDasSecoes => comandoBtnTamanhoDasSecoes;

        /// <summary>
        /// This completes at once, without navigating or finishing, so pressing Confirmar leaves
        /// the screen exactly as it was.
        /// </summary>
        Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }
        async Task TaskBtnVoltar()
        {
            // The pop runs first so that this screen leaves the navigation stack before Finish
            // completes its own run with Void.Value.
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }
        async Task TaskBtnTesteDeCalibracaoSecao()
        {
            // The button shows Pressionado for the whole time its sub-screen is open; if RunAsync
            // throws, the state is not reset to Normal.
            ConfiguracaoEstadoBtnTesteDeCalibracaoSecao = EstadosDoBotao.Pressionado;
            await NavigationController.RunAsync(TesteDeCalibracaoSecao, NavigationAction.Push).WithSync();
            ConfiguracaoEstadoBtnTesteDeCalibracaoSecao = EstadosDoBotao.Normal;
        }
        async Task TaskBtnTesteDeRpmMaximoSecao()
        {
            // This follows the same pattern as the calibration handler: mark the button, push the
            // sub-screen, wait for it to finish, then restore the button.
            ConfiguracaoEstadoBtnTesteDeRpmMaximoSecao = EstadosDoBotao.Pressionado;
            await NavigationController.RunAsync(TesteDeRpmMaximoSecao, NavigationAction.Push).WithSync();
            ConfiguracaoEstadoBtnTesteDeRpmMaximoSecao = EstadosDoBotao.Normal;
        }
        async Task TaskBtnConfigurarVelocidadeDeTrabalho()
        {
            ConfiguracaoEstadoBtnVelocidadeDeTrabalho = EstadosDoBotao.Pressionado;
            // The await keeps the button Pressionado until the pushed screen's run completes.
            await NavigationController.RunAsync(ConfigurarVelocidadeDeTrabalho, NavigationAction.Push).WithSync();
            ConfiguracaoEstadoBtnVelocidadeDeTrabalho = EstadosDoBotao.Normal;
        }
        async Task TaskBtnDoseTeorica()
        {
            ConfiguracaoEstadoBtnDoseTeorica = EstadosDoBotao.Pressionado;
            // The DoseTeorica sub-screen takes and returns Void, so this uses the same non-generic
            // RunAsync overload as the other Void sub-screens.
            await NavigationController.RunAsync(DoseTeorica, NavigationAction.Push).WithSync();
            ConfiguracaoEstadoBtnDoseTeorica = EstadosDoBotao.Normal;
        }
        async Task TaskBtnTamanhoDasSecoes()
        {
            ConfiguracaoEstadoBtnTamanhoDasSecoes = EstadosDoBotao.Pressionado;
            // TamanhoDasSecoes takes and returns object, so this uses the generic overload with an
            // explicit input of 0, boxed to object. The result returned by the sub-screen is
            // discarded.
            await NavigationController.RunAsync<object, object>(TamanhoDasSecoes, 0, NavigationAction.Push).WithSync();
            // This reset runs only after RunAsync returns, so while the sizes screen is open the
            // button keeps showing Pressionado.
            ConfiguracaoEstadoBtnTamanhoDasSecoes = EstadosDoBotao.Normal;
        }
    }
}
