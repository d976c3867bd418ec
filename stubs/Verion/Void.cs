// Stand-in for the maker's framework (Verion): the empty result type and the WithSync helper.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Verion
{
    public sealed class Void
    {
        public static readonly Void Value = new Void();

        private Void()
        {
        }

        public override string ToString() => nameof(Void);
    }

    public static class TaskExtensions
    {
        public static ConfiguredTaskAwaitable WithSync(this Task task) => task.ConfigureAwait(true);

        public static ConfiguredTaskAwaitable<T> WithSync<T>(this Task<T> task) => task.ConfigureAwait(true);
    }
}
