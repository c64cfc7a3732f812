namespace Telbebex.Common
{
    /// <summary>
    /// enumerator to get the name of the nomenclature group
    /// </summary>
    public enum enNomencGroups
    {
        Goods,
        Partners,
        Objects,
        Users
    } 
}
