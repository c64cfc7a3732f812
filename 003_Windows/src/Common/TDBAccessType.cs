namespace Telbebex.Common
{
    /// <summary>
    /// Contains the enumerator to get the executable files 
    /// </summary>
    public enum TDatabase : byte
    {
        None,
        Currencies,
        CurrenciesHistory,
        Goods,
        GoodsGroups,
        Objects,
        ObjectsGroups,
        Operations,
        Partners,
        PartnersGroups,
        Payments,
        Registration,
        Store,
        System,
        Users,
        UsersGroups,
        UsersSecurity
    }

    /// <summary>
    /// Contains the enumerator to get the access type of executable files 
    /// </summary>
    public enum TDBAccessType : byte
    {
        Access,
        MSDE,
        MySQL,
        SQLServer,
        Oracle,
        All,
    }

    
}
