/*
 * Holds the section-size and GPS-distance numbers for the section configuration screen and lets
 * the user edit each one through a child screen. Each edit button runs its injected presenter with
 * the current number as input and awaits the result. It then turns that result into text and
 * parses it back into the matching double property, whose setter raises a change notification only
 * when the value differs. Back awaits PopAsync and then hands Void.Value to Finish, and Confirm
 * completes at once without touching either value.
 */
namespace ElvoNex.Core.ViewModel.Configuracao
{
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using ElvoNex.Core.ViewModel;
    using Verion;
    using Verion.Domain.Application.Messaging;
    using Verion.Presentation.View;
    using Verion.Presentation.View.UseCase;

    public class ConfigurarSecaoViewModel
        : ModeloApresentacao<Void, Void>
    {
        #region Commands

        /// <summary>
        /// The commands are built once in the constructor and returned by the properties below, so
        /// every binding sees the same command instance.
        /// </summary>
        readonly ICommand comandoBtnConfirmar;
        readonly ICommand comandoBtnVoltar;
        readonly ICommand comandoBtnTamanhoDasSecoes;
        readonly ICommand comandoBtnDistanciaEntreGpsAplicacao;

        #endregion Commands

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double numTamanhoSecoes;

        /// <summary>
        /// Construtor
        /// </summary>
        public ConfigurarSecaoViewModel(Bus bus, NavigationController navigationController,
            MessageDialog messageDialog, PresenterBase<TamanhoDasSecoesViewModel<object, object>, object, object>
            tamanhoDasSecoes, PresenterBase<DistanciaEntreGpsAplicacaoViewModel<object, object>, object, object>
            distanciaEntreGpsAplicacao)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.Normal);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.Normal);
            this.comandoBtnTamanhoDasSecoes = new SynchronizedCommand(this.TaskBtnTamanhoDasSecoes, SynchronizationBehavior.Normal);
            this.comandoBtnDistanciaEntreGpsAplicacao = new SynchronizedCommand(this.TaskBtnDistanciaEntreGpsAplicacao, SynchronizationBehavior.Normal);
            this.TamanhoDasSecoes = tamanhoDasSecoes;
            this.DistanciaEntreGpsAplicacao = distanciaEntreGpsAplicacao;
            // These are the values shown until a child screen returns a new number. Both go
            // through the properties, so moving from the default 0 to 5 and to 10 raises change
            // notifications.
            this.NumDistanciaGps = 5;
            this.NumTamanhoSecoes = 10;
        }

        public PresenterBase<TamanhoDasSecoesViewModel<object, object>, object, object> TamanhoDasSecoes { get; }

        public PresenterBase<DistanciaEntreGpsAplicacaoViewModel<object, object>, object, object>
            DistanciaEntreGpsAplicacao { get; }

        public override ICommand BtnConfirmar
        {
            get
            {
                return comandoBtnConfirmar;
            }
        }

        public override ICommand BtnVoltar
        {
            get
            {
                return comandoBtnVoltar;
            }
        }

        public ICommand BtnTamanhoDasSecoes
        {
            get
            {
                return comandoBtnTamanhoDasSecoes;
            }
        }

        public ICommand BtnDistanciaEntreGpsAplicacao
        {
            get
            {
                return comandoBtnDistanciaEntreGpsAplicacao;
            }
        }

        public double NumTamanhoSecoes
        {
            get
            {
                return numTamanhoSecoes;
            }

            set
            {
                // The exact comparison skips the notification when the same number is assigned
                // again, such as 10 while 10 is held. NaN never equals itself, so assigning NaN
                // notifies every time.
                if (numTamanhoSecoes == value)
                {
                    return;
                }

                numTamanhoSecoes = value;

                this.OnPropertyChanged();
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double numDistanciaGps;

        public double NumDistanciaGps
        {
            get
            {
                return numDistanciaGps;
            }

            set
            {
                if (numDistanciaGps == value)
                {
                    return;
                }

                numDistanciaGps = value;

                this.OnPropertyChanged();
            }
        }

        Task TaskBtnConfirmar()
        {
            return Task.CompletedTask;
        }

        async Task TaskBtnVoltar()
        {
            // The pop is awaited first, and only then does Finish receive Void.Value.
            await NavigationController.PopAsync()
                .WithSync();

            await Finish(Void.Value)
                .WithSync();
        }

        async Task TaskBtnTamanhoDasSecoes()
        {
            // The current value is passed as the child run's input, so the child starts from the
            // number shown here. The awaited result is whatever that run finishes with.
            var valorRecebido = await NavigationController.RunAsync(TamanhoDasSecoes, NumTamanhoSecoes, NavigationAction.Back)
                                                      .WithSync();

            // The result is typed as object, so it is turned to text and parsed with the current
            // culture, the same culture a boxed double's ToString uses. For example, 12.5 becomes
            // "12.5" (or "12,5") and parses back to 12.5.
            NumTamanhoSecoes = double.Parse(valorRecebido.ToString(), CultureInfo.CurrentCulture);
        }

        async Task TaskBtnDistanciaEntreGpsAplicacao()
        {
            var valorRecebido = await NavigationController.RunAsync(DistanciaEntreGpsAplicacao, NumDistanciaGps, NavigationAction.Back)
                                                      .WithSync();

            NumDistanciaGps = double.Parse(valorRecebido.ToString(), CultureInfo.CurrentCulture);
        }
    }
}
