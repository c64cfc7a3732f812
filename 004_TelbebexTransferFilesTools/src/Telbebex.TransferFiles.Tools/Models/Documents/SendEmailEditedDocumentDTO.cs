/*
 * Names an edited document by its id and number.
 */
namespace Telbebex.TransferFiles.Tools.Models.Documents
{
    public class SendEmailEditedDocumentDTO
    {
        public int Id { get; set; }
        public string Number { get; set; }
    }
}
