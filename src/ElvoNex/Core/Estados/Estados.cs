/*
 * Enums for the root screen choice and for button visual states.
 */
namespace ElvoNex.Core.Estados
{
    public enum EnumTelaRoot : byte
    {
        Configuracao,
        Operacao,
        Navegacao
    }
    public enum EstadosDoBotao
    {
        Normal,
        Pressionado,
        Desabilitado,
        Atencao,
        Erro
    }
}
