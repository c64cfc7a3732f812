using System;

namespace Telbebex.TransferFiles.Tools.Models.Filters
{
    public class TransferDocumentsFilter
    {
        public string Email { get; set; }

        public string CompanyEIK { get; set; }

        public int CompanyId { get; set; }
        
        public int ProgramId { get; set; }

        public string Format { get; set; } = "json";

        public string ProductIdentifier { get; set; }

        public string Version { get; set; }

        public string PartnerName { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public string FromNumber { get; set; }

        public string ToNumber { get; set; }

        // documents types as flag values
        public int DocumentTypes { get; set; }

        /// <summary>
        /// Program code for import: 
        /// 0 - for not set or unknown program
        /// 1 - import into program M1 Расчеты5/6
        /// 2 - import into program Telbebex Склад Pro7
        /// </summary>
        public int ProgramForImport { get; set; } = 0;

        /// <summary>
        /// For documents which do not have a DocumentNumber
        /// </summary>
        public bool OnlyDocumentsWithoutNumber { get; set; } = false;
    }
}
