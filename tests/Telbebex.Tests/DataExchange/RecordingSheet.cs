using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Telbebex.Framework.DataExchange.Helpers;

namespace Telbebex.Tests.DataExchange
{
    /// <summary>
    /// An xlsgen worksheet (and its styles and ranges) that records what is written to it: each cell as "kind:value"
    /// (L label, N number, F float, D date, formulas as they are), merged ranges, applied formats and added sheets.
    /// The interop interfaces are embedded (no-PIA) types that only the module itself can name, so a proxy implements them.
    /// </summary>
    public class RecordingSheet : DispatchProxy
    {
        private static readonly Assembly Module = typeof(ExcelExportColumn).Assembly;

        public Dictionary<(int, int), string> Cells = new Dictionary<(int, int), string>();
        public List<string> Merged = new List<string>();
        public List<string> Formats = new List<string>();
        public List<RecordingSheet> Workbook;
        public string Name;

        private RecordingSheet sheet;
        private string text;

        public object Proxy { get; private set; }

        public static RecordingSheet Create(string name, List<RecordingSheet> workbook = null)
        {
            var sheet = New("IXlsWorksheet", null, name);
            sheet.sheet = sheet;
            sheet.Workbook = workbook ?? new List<RecordingSheet>();
            sheet.Workbook.Add(sheet);
            return sheet;
        }

        private static RecordingSheet New(string type, RecordingSheet sheet, string text)
        {
            var proxy = Create(Module.GetType("Interop.xlsgen." + type), typeof(RecordingSheet));
            var recorder = (RecordingSheet)proxy;
            recorder.Proxy = proxy;
            recorder.sheet = sheet;
            recorder.text = recorder.Name = text;
            return recorder;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            string value = args.Length > 0 ? Convert.ToString(args[args.Length - 1], CultureInfo.InvariantCulture) : null;
            switch (method.Name)
            {
                case "set_Label": return this.Set(args, "L:" + value);
                case "get_Label": return this.Cells.GetValueOrDefault(((int)args[0], (int)args[1]));
                case "set_Number": return this.Set(args, "N:" + value);
                case "set_Float": return this.Set(args, "F:" + value);
                case "set_Date": return this.Set(args, "D:" + value);
                case "set_Formula": return this.Set(args, value);
                case "get_Name": return this.Name;
                case "get_AreaToRangeAXAX": return $"{(char)('A' + (int)args[1] - 1)}{args[0]}:{(char)('A' + (int)args[3] - 1)}{args[2]}";
                case "AddWorksheetAfter": return Create(value, this.Workbook).Proxy;
                case "NewStyle":
                case "get_StyleFromLocation": return New("IXlsStyle", this, null).Proxy;
                case "get_Alignment": return New("IXlsAlignment", this.sheet, null).Proxy;
                case "set_Format": this.text = value; return null;
                case "Apply": this.sheet.Formats.Add(this.text); return null;
                case "set_Wrap": return null;
                case "NewRange": return New("IXlsRange", this, value).Proxy;
                case "NewMergedCells": this.sheet.Merged.Add(this.text); return null;
                default: throw new NotSupportedException(method.Name);
            }
        }

        private object Set(object[] args, string cell)
        {
            this.Cells[((int)args[0], (int)args[1])] = cell;
            return null;
        }
    }
}
