/*
 * Holds one row of the electronics address listing as five strings: type, component, module
 * address, output address and cable map. The address view models build their sample rows by
 * passing formatted strings to the constructor, and each property reads or writes its backing
 * field directly.
 */
namespace ElvoNex.Core.ViewModel.Informacao
{
    public class TesteEnderecoEletronica
    {
        private string tipoValue;
        private string componenteValue;
        private string enderecoModuloValue;
        private string enderecoSaidaValue;
        private string mapaCaboValue;

        /// <summary>
        /// The arguments are stored exactly as given, with no checks, so null or empty strings are
        /// kept and the getters return them unchanged.
        /// </summary>
        public TesteEnderecoEletronica (string tipo, string componente, string enderecoModulo, string enderecoSaida, string mapaCabo)
        {
            this.tipoValue = tipo;
            this.componenteValue = componente;
            this.enderecoModuloValue = enderecoModulo;
            this.enderecoSaidaValue = enderecoSaida;
            this.mapaCaboValue = mapaCabo;
        }
        public string Tipo
        {
            get
            {
                return this.tipoValue;
            }
            // The class does not implement INotifyPropertyChanged, so the setters raise no change
            // notification and a bound view does not see a later assignment unless it reads the
            // value again.
            set
            {
                this.tipoValue = value;
            }
        }

        public string Componente
        {
            get
            {
                return this.componenteValue;
            }
            set
            {
                this.componenteValue = value;
            }
        }

        public string EnderecoModulo
        {
            get
            {
                return this.enderecoModuloValue;
            }
            set
            {
                this.enderecoModuloValue = value;
            }
        }

        public string EnderecoSaida
        {
            get
            {
                return this.enderecoSaidaValue;
            }
            set
            {
                this.enderecoSaidaValue = value;
            }
        }

        public string MapaCabo
        {
            get
            {
                return this.mapaCaboValue;
            }
            set
            {
                this.mapaCaboValue = value;
            }
        }
    }
}
