/*
 * Two-value byte enum telling text entries apart from numeric ones.
 */
namespace ElvoNex.Core.ViewModel.EditarDados
{
    public enum EnumNumOuTexto : byte
    {
        Texto,
        Numero
    }
}
