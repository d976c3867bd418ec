// Stand-in for the maker's framework (Verion): the user session, which the sign-in service would fill.
namespace Verion.Aplicacao.Login.Aplicacao.Login
{
    public class SessaoUsuario
    {
    }
}
