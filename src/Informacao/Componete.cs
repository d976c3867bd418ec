using System;
using System.Globalization;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Verion.Maquina.Mensagens.ModuloEmbarcado.Componentes.Dados;
using ElvoNex.Core.Estados;

namespace ElvoNex.Core.ViewModel.Informacao
{
    public class Componete : INotifyPropertyChanged
    {
        public IdentidadeComponente IdentidadeComponente
        {
            get => identidadeComponente;
            set
            {
                if (identidadeComponente == value)
                {
                    return;
                }
                identidadeComponente = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdentidadeComponente)));
            }
        }

        public EstadosDoBotao EstadosDoBotao
        {
            get => estadosDoBotao;
            set
            {
                if (estadosDoBotao == value)
                {
                    return;
                }
                estadosDoBotao = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(EstadosDoBotao)));
            }
        }

        public override string ToString()
        {
            return $"{this.IdentidadeComponente.Valor.ToString(CultureInfo.CurrentCulture)}";
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IdentidadeComponente identidadeComponente;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EstadosDoBotao estadosDoBotao;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [GeneratedCode("PropertyChanged.Fody", "3.4.0.0")]
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            this.PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
