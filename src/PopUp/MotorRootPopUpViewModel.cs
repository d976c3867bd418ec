/*
 * Backs the root motor pop-up, which offers five destinations: calibration test, maximum RPM test,
 * calibration evaluation, weight test, and the advanced configuration pop-up. Each destination is
 * an injected presenter that receives this model's Produto before it is run. The five destination
 * commands share one sequence: copy Produto into the target's model, set that button's state to
 * Pressionado, pop the current page, run the target with ResetAndPush, set the state back to
 * Normal, and call Finish(Void.Value). Opening the advanced configuration pop-up hands Produto to
 * MotorConfiguracaoAvancadaPopUpViewModel, which forwards it again to its own sub-screens. Back
 * pops and finishes, and confirm completes immediately.
 */
using System.Windows.Input;
using ElvoNex.Core.Estados;
using ElvoNex.Core.ViewModel.Avaliacao;
using ElvoNex.Core.ViewModel.Configuracao;
using ElvoNex.Core.ViewModel.Teste;
using Verion;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.Core.ViewModel.PopUp
{
    public class MotorRootPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// The constructor builds seven commands, one per button including confirm and back, and
        /// stores the five destination presenters. The base class receives bus, messageDialog and
        /// navigationController in a different order from this constructor's parameters.
        /// </summary>
        public MotorRootPopUpViewModel(Bus bus, NavigationController navigationController, MessageDialog messageDialog,
            PresenterBase<TesteDeCalibracaoSecaoViewModel, Void, Void> testeDeCalibracaoSecao, PresenterBase<TesteDeRpmMaximoSecaoViewModel, Void, Void> testeRpmMaximo,
            PresenterBase<AvaliarCalibracaoSecaoViewModel, Void, Void> avaliarCalibracaoSecao, PresenterBase<TesteDePesoSecaoViewModel, Void, Void> testeDePesoSecao,
            PresenterBase<MotorConfiguracaoAvancadaPopUpViewModel, Void, Void> motorConfiguracaoAvancadaPopUp) : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnTesteCalibracao = new SynchronizedCommand(TaskBtnTesteCalibracao);
            comandoBtnTesteRpmMaximo = new SynchronizedCommand(TaskBtnTesteRpmMaximo);
            comandoBtnAvaliarCalibracao = new SynchronizedCommand(TaskBtnAvaliarCalibracao);
            comandoBtnTesteDePesoSecao = new SynchronizedCommand(TaskBtnTesteDePesoSecao);
            comandoBtnConfiguracaoAvancada = new SynchronizedCommand(TaskBtnConfiguracaoAvancada);

            TesteDeCalibracaoSecao = testeDeCalibracaoSecao;
            TesteRpmMaximo = testeRpmMaximo;
            AvaliarCalibracaoSecao = avaliarCalibracaoSecao;
            TesteDePesoSecao = testeDePesoSecao;
            MotorConfiguracaoAvancadaPopUp = motorConfiguracaoAvancadaPopUp;
        }

        /// <summary>
        /// Read-only presenters reused on every press, so a later press overwrites the Produto set
        /// by an earlier one on the same target.
        /// </summary>
        public PresenterBase<TesteDeCalibracaoSecaoViewModel, Void, Void> TesteDeCalibracaoSecao { get; }
        public PresenterBase<TesteDeRpmMaximoSecaoViewModel, Void, Void> TesteRpmMaximo { get; }
        public PresenterBase<AvaliarCalibracaoSecaoViewModel, Void, Void> AvaliarCalibracaoSecao { get; }
        public PresenterBase<TesteDePesoSecaoViewModel, Void, Void> TesteDePesoSecao { get; }
        /// <summary>
        /// Presenter for the advanced configuration pop-up, run the same way as the test screens.
        /// </summary>
        public PresenterBase<MotorConfiguracaoAvancadaPopUpViewModel, Void, Void> MotorConfiguracaoAvancadaPopUp { get; }


        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnTesteCalibracao;
        private readonly SynchronizedCommand comandoBtnTesteRpmMaximo;
        private readonly SynchronizedCommand comandoBtnAvaliarCalibracao;
        private readonly SynchronizedCommand comandoBtnTesteDePesoSecao;
        private readonly SynchronizedCommand comandoBtnConfiguracaoAvancada;

        private int produto;
        /// <summary>
        /// Product value forwarded to every destination. Setting an equal value, for example 7 over
        /// 7, raises no change notification.
        /// </summary>
        public int Produto
        {
            get => produto;
            set
            {
                if (produto == value) return;

                produto = value;
                OnPropertyChanged(nameof(Produto));
            }
        }

        private EstadosDoBotao configuracaoEstadoBtnTesteCalibracao;
        /// <summary>
        /// Each of the five button-state properties below holds Pressionado only while its own
        /// navigation runs. The setters skip equal values, so each pressed-to-normal cycle raises
        /// exactly two notifications.
        /// </summary>
        public EstadosDoBotao ConfiguracaoEstadoBtnTesteCalibracao
        {
            get => configuracaoEstadoBtnTesteCalibracao;
            set
            {
                if (configuracaoEstadoBtnTesteCalibracao == value) return;

                configuracaoEstadoBtnTesteCalibracao = value;
                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnTesteCalibracao));
            }
        }

        private EstadosDoBotao configuracaoEstadoBtnTesteRpmMaximo;
        public EstadosDoBotao ConfiguracaoEstadoBtnTesteRpmMaximo
        {
            get => configuracaoEstadoBtnTesteRpmMaximo;
            set
            {
                if (configuracaoEstadoBtnTesteRpmMaximo == value) return;

                configuracaoEstadoBtnTesteRpmMaximo = value;
                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnTesteRpmMaximo));
            }
        }

        private EstadosDoBotao configuracaoEstadoBtnAvaliarCalibracao;
        public EstadosDoBotao ConfiguracaoEstadoBtnAvaliarCalibracao
        {
            get => configuracaoEstadoBtnAvaliarCalibracao;
            set
            {
                if (configuracaoEstadoBtnAvaliarCalibracao == value) return;

                configuracaoEstadoBtnAvaliarCalibracao = value;
                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnAvaliarCalibracao));
            }
        }

        /// <summary>
        /// The backing field and property use the name TesteDePeso, while the command and presenter
        /// use TesteDePesoSecao. Bindings must use ConfiguracaoEstadoBtnTesteDePeso.
        /// </summary>
        private EstadosDoBotao configuracaoEstadoBtnTesteDePeso;
        public EstadosDoBotao ConfiguracaoEstadoBtnTesteDePeso
        {
            get => configuracaoEstadoBtnTesteDePeso;
            set
            {
                if (configuracaoEstadoBtnTesteDePeso == value) return;

                configuracaoEstadoBtnTesteDePeso = value;
                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnTesteDePeso));
            }
        }

        private EstadosDoBotao configuracaoEstadoBtnConfiguracaoAvancada;
        public EstadosDoBotao ConfiguracaoEstadoBtnConfiguracaoAvancada
        {
            get => configuracaoEstadoBtnConfiguracaoAvancada;
            set
            {
                if (configuracaoEstadoBtnConfiguracaoAvancada == value) return;

                configuracaoEstadoBtnConfiguracaoAvancada = value;
                OnPropertyChanged(nameof(ConfiguracaoEstadoBtnConfiguracaoAvancada));
            }
        }
        
        /// <summary>
        /// Command properties exposed to the view. Each one returns the matching
        /// SynchronizedCommand built in the constructor.
        /// </summary>
        public ICommand BtnTesteCalibracao => comandoBtnTesteCalibracao;
        public ICommand BtnTesteRpmMaximo => comandoBtnTesteRpmMaximo;
        public ICommand BtnAvaliarCalibracao => comandoBtnAvaliarCalibracao;
        public ICommand BtnTesteDePesoSecao => comandoBtnTesteDePesoSecao;
        public ICommand BtnConfiguracaoAvancada => comandoBtnConfiguracaoAvancada;
        /// <summary>
        /// Overrides of the base model's confirm and back bindings.
        /// </summary>
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public override ICommand BtnVoltar => comandoBtnVoltar;

        async System.Threading.Tasks.Task TaskBtnTesteCalibracao()
        {
            // Copying Produto before navigating ensures the calibration test model has it when
            // RunAsync shows that screen.
            TesteDeCalibracaoSecao.ModeloApresentacao.Produto = Produto;
            ConfiguracaoEstadoBtnTesteCalibracao = EstadosDoBotao.Pressionado;

            // The pop-up is removed from navigation first. ResetAndPush then runs the target
            // presenter as a fresh navigation.
            await NavigationController.PopAsync().WithSync();
            await NavigationController.RunAsync(TesteDeCalibracaoSecao, NavigationAction.ResetAndPush).WithSync();

            // Reached only if both awaits complete without throwing. On an exception the button
            // remains Pressionado and Finish does not run.
            ConfiguracaoEstadoBtnTesteCalibracao = EstadosDoBotao.Normal;
            // Finishing with Void.Value ends this model after the target has been run.
            await Finish(Void.Value).WithSync();
        }

        async System.Threading.Tasks.Task TaskBtnTesteRpmMaximo()
        {
            // Same five steps as the calibration test, aimed at the maximum RPM presenter.
            TesteRpmMaximo.ModeloApresentacao.Produto = Produto;
            ConfiguracaoEstadoBtnTesteRpmMaximo = EstadosDoBotao.Pressionado;

            await NavigationController.PopAsync().WithSync();
            await NavigationController.RunAsync(TesteRpmMaximo, NavigationAction.ResetAndPush).WithSync();

            ConfiguracaoEstadoBtnTesteRpmMaximo = EstadosDoBotao.Normal;
            await Finish(Void.Value).WithSync();
        }

        async System.Threading.Tasks.Task TaskBtnAvaliarCalibracao()
        {
            // Same five steps, aimed at the calibration evaluation presenter.
            AvaliarCalibracaoSecao.ModeloApresentacao.Produto = Produto;
            ConfiguracaoEstadoBtnAvaliarCalibracao = EstadosDoBotao.Pressionado;

            await NavigationController.PopAsync().WithSync();
            await NavigationController.RunAsync(AvaliarCalibracaoSecao, NavigationAction.ResetAndPush).WithSync();

            ConfiguracaoEstadoBtnAvaliarCalibracao = EstadosDoBotao.Normal;
            await Finish(Void.Value).WithSync();
        }

        async System.Threading.Tasks.Task TaskBtnTesteDePesoSecao()
        {
            // Same five steps, aimed at the weight test presenter. The state it updates is the
            // TesteDePeso property.
            TesteDePesoSecao.ModeloApresentacao.Produto = Produto;
            ConfiguracaoEstadoBtnTesteDePeso = EstadosDoBotao.Pressionado;

            await NavigationController.PopAsync().WithSync();
            await NavigationController.RunAsync(TesteDePesoSecao, NavigationAction.ResetAndPush).WithSync();

            ConfiguracaoEstadoBtnTesteDePeso = EstadosDoBotao.Normal;
            await Finish(Void.Value).WithSync();
        }

        async System.Threading.Tasks.Task TaskBtnConfiguracaoAvancada()
        {
            // The advanced pop-up model stores Produto and later copies it to whichever of its
            // control, pulses or address screens is chosen.
            MotorConfiguracaoAvancadaPopUp.ModeloApresentacao.Produto = Produto;
            ConfiguracaoEstadoBtnConfiguracaoAvancada = EstadosDoBotao.Pressionado;

            await NavigationController.PopAsync().WithSync();
            // The advanced configuration pop-up is opened with ResetAndPush after this one is
            // popped, so the two pop-ups are not stacked on top of each other.
            await NavigationController.RunAsync(MotorConfiguracaoAvancadaPopUp, NavigationAction.ResetAndPush).WithSync();

            ConfiguracaoEstadoBtnConfiguracaoAvancada = EstadosDoBotao.Normal;
            await Finish(Void.Value).WithSync();
        }

        /// <summary>
        /// Returns a completed task, so confirm neither navigates nor changes any button state.
        /// </summary>
        System.Threading.Tasks.Task TaskBtnConfirmar()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        async System.Threading.Tasks.Task TaskBtnVoltar()
        {
            // Back closes this pop-up and finishes it without handing Produto to any destination.
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
        }
    }
}
