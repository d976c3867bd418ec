// Stand-in for the maker's framework (Verion): argument checks.
using System;

namespace Verion.Validation
{
    public static class Requires
    {
        public static void NotNull(object value, string parameterName)
        {
            if (value == null)
                throw new ArgumentNullException(parameterName);
        }
    }
}
