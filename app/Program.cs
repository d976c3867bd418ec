/*
 * Composes the program on the console and runs the root screen. A shell then shares the screens'
 * NavigationController to show and drive whichever screen is on top until input ends.
 */
using System;
using ElvoNex.Core.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using Verion.Framework.Aplicacao.Shell;
using Verion.Presentation.View;

namespace ElvoNex.App
{
    public static class Program
    {
        public static void Main()
        {
            using var provedor = ComposicaoRaiz.Criar(Console.In, Console.Out);
            var raiz = provedor.GetRequiredService<RootViewModel>();
            raiz.Run();
            new ConsoleShell(provedor.GetRequiredService<NavigationController>(), Console.In, Console.Out).Run(raiz);
        }
    }
}
