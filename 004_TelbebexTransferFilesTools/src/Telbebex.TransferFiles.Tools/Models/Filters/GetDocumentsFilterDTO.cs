using System;

namespace Telbebex.TransferFiles.Tools.Models.Filters
{
    public class GetDocumentsFilterDTO
    {
        private DateTime fromDate;
        private DateTime toDate;

        public string Email { get; set; }

        public string CompanyEIK { get; set; }

        public int CompanyId { get; set; }

        public string Format { get; set; }
        
        public int ProgramId { get; set; }

        public string ProductIdentifier { get; set; }

        public string Version { get; set; }

        public string PartnerName { get; set; }

        public DateTime FromDate
        {
            get { return fromDate; }
            set
            {
                fromDate = value;
                fDate = value.ToString("dd-MM-yyyy");
            }
        }

        public DateTime ToDate
        {
            get
            {
                if (toDate == DateTime.MinValue)
                    toDate = DateTime.MaxValue.AddDays(-1);

                return toDate;
            }
            set
            {
                toDate = value;
                tDate = value.ToString("dd-MM-yyyy");
            }
        }

        // fDate - fromDate in and format for HasRowFilter function
        public string fDate { get; set; }
        // tDate - toDate format for HasRowFilter function
        public string tDate { get; set; }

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
        public int ProgramForImport { get; set; }
    }
}
