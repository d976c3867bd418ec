// Stand-in for the maker's framework (Verion): a console shell in place of the missing views. It
// shows the open screen and lets a person set its fields and execute its commands.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Verion.Presentation.View;

namespace Verion.Framework.Aplicacao.Shell
{
    public class ConsoleShell
    {
        private static readonly Regex ListItem = new Regex(@"^(\w+)\[(\d+)\]$");
        private readonly NavigationController navigationController;
        private readonly TextReader reader;
        private readonly TextWriter writer;

        public ConsoleShell(NavigationController navigationController, TextReader reader, TextWriter writer)
        {
            this.navigationController = navigationController;
            this.reader = reader;
            this.writer = TextWriter.Synchronized(writer);
        }

        /// <summary>Shows the open screen after each line until the input ends.</summary>
        public void Run(object root)
        {
            Show(navigationController.CurrentPage ?? root);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var screen = navigationController.CurrentPage ?? root;
                line = line.Trim();
                try
                {
                    if (line.Length > 0)
                        Handle(screen, line);
                }
                catch (Exception exception)
                {
                    writer.WriteLine($"Erro: {(exception as TargetInvocationException)?.InnerException?.Message ?? exception.Message}");
                }
                Show(navigationController.CurrentPage ?? root);
            }
        }

        private void Handle(object screen, string line)
        {
            var equals = line.IndexOf('=');
            if (equals > 0)
            {
                var property = FindProperty(screen, line.Substring(0, equals).Trim());
                if (property.SetMethod?.IsPublic != true)
                    throw new InvalidOperationException($"{property.Name} não pode ser alterado");
                property.SetValue(screen, Convert(line.Substring(equals + 1).Trim(), property.PropertyType));
                return;
            }

            var space = line.IndexOf(' ');
            var name = space < 0 ? line : line.Substring(0, space);
            if (FindProperty(screen, name).GetValue(screen) is not ICommand command)
                throw new InvalidOperationException($"{name} não é um comando");
            var parameter = space < 0 ? null : Parameter(screen, line.Substring(space + 1).Trim());
            var before = (command as SynchronizedCommand)?.Execution;
            command.Execute(parameter);
            var execution = (command as SynchronizedCommand)?.Execution;
            if (execution != null && execution != before)
                execution.ContinueWith(
                    task => writer.WriteLine($"Erro em {name}: {task.Exception.InnerException.Message}"),
                    TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }

        private static PropertyInfo FindProperty(object screen, string name)
            => screen.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
               ?? throw new InvalidOperationException($"{screen.GetType().Name} não tem {name}");

        private static object Convert(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(object) || type == typeof(string))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return System.Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
        }

        private static object Parameter(object screen, string text)
        {
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                return number;
            if (text.Length >= 2 && text[0] == '"' && text[^1] == '"')
                return text.Substring(1, text.Length - 2);
            var item = ListItem.Match(text);
            if (item.Success)
                return ((IEnumerable)FindProperty(screen, item.Groups[1].Value).GetValue(screen))
                    .Cast<object>().ElementAt(int.Parse(item.Groups[2].Value, CultureInfo.InvariantCulture));
            return text;
        }

        /// <summary>A list item: its own text, or its fields when its class gives none.</summary>
        private static string Describe(object item)
        {
            if (item == null || item.GetType().GetMethod(nameof(ToString), Type.EmptyTypes).DeclaringType != typeof(object))
                return System.Convert.ToString(item, CultureInfo.CurrentCulture);
            return string.Join(", ", item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => IsShownAsValue(property.PropertyType))
                .Select(property => $"{property.Name} = {property.GetValue(item)}"));
        }

        private static bool IsShownAsValue(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }

        private void Show(object screen)
        {
            var properties = screen.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.GetIndexParameters().Length == 0).ToList();
            writer.WriteLine($"== {screen.GetType().Name} ==");
            foreach (var property in properties.Where(property => !typeof(ICommand).IsAssignableFrom(property.PropertyType)))
            {
                object value;
                try
                {
                    value = property.GetValue(screen);
                }
                catch (TargetInvocationException exception)
                {
                    writer.WriteLine($"{property.Name} = ({exception.InnerException?.Message})");
                    continue;
                }
                if (IsShownAsValue(property.PropertyType == typeof(object) && value != null ? value.GetType() : property.PropertyType))
                    writer.WriteLine($"{property.Name} = {System.Convert.ToString(value, CultureInfo.CurrentCulture)}");
                else if (value is IEnumerable items && value is not string)
                {
                    writer.WriteLine($"{property.Name}:");
                    var index = 0;
                    foreach (var item in items)
                        writer.WriteLine($"  [{index++}] {Describe(item)}");
                }
            }
            var commands = properties.Where(property => typeof(ICommand).IsAssignableFrom(property.PropertyType)).Select(property => property.Name);
            writer.WriteLine($"Comandos: {string.Join(", ", commands)}");
            writer.Write("> ");
            writer.Flush();
        }
    }
}
