/*
 * Describes controller hardware as bit flags, one bit per feature, and maps a readable label for
 * each allowed combination to its flag value.
 */
using System;
using System.Collections.Generic;

namespace ElvoNex.Core.Enums
{
    /// <summary>
    /// Each member is a distinct bit, so features combine with OR. For example, ComCorte | ComDisco
    /// is 0b0011, which is 3.
    /// </summary>
    [Flags]
    public enum TipoControlador
    {
        /// <summary>
        /// Nenhum is zero, so testing HasFlag(Nenhum) is true for every value. It stands for "no
        /// features set".
        /// </summary>
        Nenhum = 0b_0000_0000,
        ComCorte = 0b_0000_0001,
        ComDisco = 0b_0000_0010,
        ComDoisMotores = 0b_0000_0100,
        TaxaVariada = 0b_0000_1000
    }

    public static class TipoControladorHelper
    {
        /// <summary>
        /// Builds a fresh dictionary on each call with twelve labels. Every flag value is distinct,
        /// and no label combines ComCorte with ComDoisMotores.
        /// </summary>
        public static Dictionary<string, TipoControlador> GetTiposControladores()
        {
            var map = new Dictionary<string, TipoControlador>();

            map.Add("Sem corte, sem disco, um motor e taxa fixa", TipoControlador.Nenhum);
            map.Add("Sem corte, sem disco, um motor e taxa variada", TipoControlador.TaxaVariada);

            map.Add("Sem corte, com disco, um motor e taxa fixa", TipoControlador.ComDisco);
            map.Add("Sem corte, com disco, um motor e taxa variada", TipoControlador.ComDisco | TipoControlador.TaxaVariada);

            map.Add("Com corte, sem disco, um motor e taxa fixa", TipoControlador.ComCorte);
            map.Add("Com corte, sem disco, um motor e taxa variada", TipoControlador.ComCorte | TipoControlador.TaxaVariada);

            map.Add("Com corte, com disco, um motor e taxa fixa", TipoControlador.ComCorte | TipoControlador.ComDisco);
            map.Add("Com corte, com disco, um motor e taxa variada", TipoControlador.ComCorte | TipoControlador.ComDisco | TipoControlador.TaxaVariada);


            map.Add("Sem corte, sem disco, dois motores e taxa fixa", TipoControlador.ComDoisMotores);
            map.Add("Sem corte, sem disco, dois motores e taxa variada", TipoControlador.ComDoisMotores | TipoControlador.TaxaVariada);

            map.Add("Sem corte, com disco, dois motores e taxa fixa", TipoControlador.ComDisco | TipoControlador.ComDoisMotores);
            map.Add("Sem corte, com disco, dois motores e taxa variada", TipoControlador.ComDisco | TipoControlador.ComDoisMotores | TipoControlador.TaxaVariada);


            // Add throws on a duplicate key, so the labels above must stay unique.
            return map;
        }
    }
}
