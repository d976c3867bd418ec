// Stand-in for the maker's framework (Verion): identities of the embedded modules' parts.
using Verion.Maquina.Mensagens.ModuloEmbarcado.Microcontroladores.Dados;

namespace Verion.Maquina.Mensagens.ModuloEmbarcado.Microcontroladores.Dados
{
    public class IdentidadeMicrocontrolador
    {
    }
}

namespace Verion.Maquina.Mensagens.ModuloEmbarcado.Componentes.Dados
{
    public class IdentidadeComponente
    {
        public IdentidadeComponente(IdentidadeMicrocontrolador microcontrolador, byte valor)
        {
            Valor = valor;
        }

        public byte Valor { get; }
    }
}
