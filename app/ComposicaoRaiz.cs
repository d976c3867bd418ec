/*
 * Builds the dependency container that Main and the tests take every object from. Each service is
 * a singleton. Each concrete screen found in the assembly of RootViewModel is also a singleton, so
 * every resolution of a screen type gives the same instance. Presenters are registered as an open
 * generic: resolving a closed PresenterBase creates one per closed type, with the singleton screen
 * injected. The reader and writer given to Criar reach only MessageDialog, which lets tests supply
 * the answers in advance.
 */
using System;
using System.IO;
using System.Linq;
using ElvoNex.Core.ViewModel;
using ElvoNex.Core.ViewModel.ControladorDoFertil;
using ElvoNex.Core.Workers;
using Microsoft.Extensions.DependencyInjection;
using Verion.Aplicacao.Login.Aplicacao.Login;
using Verion.Domain.Application.Messaging;
using Verion.Presentation.View;
using Verion.Presentation.View.UseCase;

namespace ElvoNex.App
{
    /// <summary>
    /// Creates the program's classes: one instance of each service and screen, and one presenter
    /// for each screen, wrapping that instance.
    /// </summary>
    public static class ComposicaoRaiz
    {
        public static ServiceProvider Criar(TextReader leitor, TextWriter escritor)
        {
            var servicos = new ServiceCollection();
            servicos.AddSingleton<Bus>();
            servicos.AddSingleton<NavigationController>();
            // The factory captures the caller's reader and writer, so questions are read from
            // whatever source the caller passed.
            servicos.AddSingleton(_ => new MessageDialog(leitor, escritor));
            servicos.AddSingleton<SessaoUsuario>();
            servicos.AddSingleton<ControladorDoFertilViewModel>();
            servicos.AddSingleton<ServicoRelogio>();
            servicos.AddSingleton<ServicoTrator>();
            servicos.AddSingleton(typeof(PresenterBase<,,>));
            // Generic screens pass the test as open definitions and are registered open. Each
            // closed form, such as TamanhoDasSecoesViewModel<object, object>, then gets its own
            // singleton.
            foreach (var tela in typeof(RootViewModel).Assembly.GetTypes().Where(tipo => !tipo.IsAbstract && EhTela(tipo)))
                servicos.AddSingleton(tela);
            return servicos.BuildServiceProvider();
        }

        private static bool EhTela(Type tipo)
        {
            // Walks the whole base chain up to object, so a screen that derives through an
            // intermediate class still counts.
            for (var baseAtual = tipo.BaseType; baseAtual != null; baseAtual = baseAtual.BaseType)
                if (baseAtual.IsGenericType && baseAtual.GetGenericTypeDefinition() == typeof(PresentationModelBase<,>))
                    return true;
            return false;
        }
    }
}
