namespace Telbebex.TransferFiles.Tools.Helpers
{
    public enum AccountTypeEnum
    {
        Standard,
        Currency,
        Material
    }

    public enum UserStatus
    {
        Pending,
        Approved
    }

    public enum FilesStatusTypes
    {
        Current,
        InProcess,
        NeedUpdate,
        Done
    }

    public enum SubscriptionActionType
    {
        UploadDocuments = 1,
        DownloadDocuments = 2,
        UploadPartners = 3,
        UploadAccounts = 4,
        UploadFiles = 5,
        BankTransactions = 6
    }
}
