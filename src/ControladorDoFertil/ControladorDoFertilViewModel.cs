/*
 * Holds the controller type as two enum values, each raising PropertyChanged only when its value
 * changes. ComposicaoRaiz registers the class as a singleton, so every screen and test that
 * resolves it works on the same two values.
 */
using System.ComponentModel;
using ElvoNex.Core.Enums;

namespace ElvoNex.Core.ViewModel.ControladorDoFertil
{
    /// <summary>
    /// Controller state shared by the screens: TipoControlador is the committed type and
    /// TipoControladorClone the working copy that the screens edit, confirm and revert.
    /// </summary>
    public class ControladorDoFertilViewModel : INotifyPropertyChanged
    {
        public TipoControlador TipoControlador
        {
            get => tipoControlador;
            set
            {
                // An equal value returns before assignment, so re-assigning the current type
                // raises no event.
                if (tipoControlador == value)
                {
                    return;
                }
                tipoControlador = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipoControlador)));
            }
        }

        public TipoControlador TipoControladorClone
        {
            get => tipoControladorClone;
            set
            {
                // Same early return as TipoControlador, so a reset of the clone to an equal value
                // stays silent.
                if (tipoControladorClone == value)
                {
                    return;
                }
                tipoControladorClone = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipoControladorClone)));
            }
        }

        private TipoControlador tipoControlador;

        private TipoControlador tipoControladorClone;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Handlers run synchronously on the setter's thread before the setter returns; with
            // none attached, nothing happens.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
