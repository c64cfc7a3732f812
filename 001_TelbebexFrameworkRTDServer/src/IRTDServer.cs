namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("EC0E6191-DB51-11D3-8F3E-00C04F3651B8")]
    [ComImport]
    public interface IRtdServer
    {
        [DispId(10)]
        int ServerStart([In, MarshalAs(UnmanagedType.Interface)] IRTDUpdateEvent CallbackObject);
        [DispId(12)]
        System.Array RefreshData([In, Out] ref int TopicCount);
        [DispId(13)]
        void DisconnectData([In] int TopicID);
        [DispId(14)]
        int Heartbeat();
        [DispId(11)][return: MarshalAs(UnmanagedType.Struct)]
        object ConnectData([In] int TopicID, [In] ref System.Array Strings,
            [In, Out] ref bool GetNewValues);
        [DispId(15)]
        void ServerTerminate();
    }

    [Guid("A43788C1-D91B-11D3-8F39-00C04F3651B8")]
    [ComImport]
    public interface IRTDUpdateEvent
    {
        [DispId(10)]
        void UpdateNotify();
        [DispId(12)]
        void Disconnect();
    }
}
