/*
 * Enumerates three statistic kinds, numbered 0 to 2 by default.
 */
namespace LordeLor
{
    public enum TipoStatistica
    {
        NonUsato,
        Vendite,
        Acquisti
    };
}
