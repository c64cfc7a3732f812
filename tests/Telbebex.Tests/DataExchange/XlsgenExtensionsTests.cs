using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;
using Microsoft.Practices.Composite.Modularity;
using Telbebex.Framework.Core.Interfaces.Services;
using Telbebex.Framework.DataExchange.Helpers;
using Telbebex.Framework.DataExchange.Helpers.Enums;
using Telbebex.Framework.DataExchange.Services;
using Telbebex.Framework.Translation;
using Unity;
using Xunit;

namespace Telbebex.Tests.DataExchange
{
    public class XlsgenExtensionsTests
    {
        private static object FillTable(RecordingSheet sheet, DataTable table, int fromRow, int fromColumn, IList<ExcelExportColumn> columns)
        {
            var fill = typeof(ExcelExportColumn).Assembly.GetType("Telbebex.Framework.DataExchange.Helpers.Extentions.XlsgenExtensions")
                .GetMethod("FillTable", BindingFlags.Static | BindingFlags.NonPublic);
            return fill.Invoke(null, new object[] { sheet.Proxy, table, fromRow, fromColumn, columns, false });
        }

        private static DataTable Table(params (string Name, Type Type)[] columns)
        {
            var table = new DataTable();
            foreach (var column in columns)
            {
                table.Columns.Add(column.Name, column.Type);
            }

            return table;
        }

        private static T Info<T>(object info, string property)
        {
            return (T)info.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info);
        }

        [Fact]
        public void ModuleRegistersTheExportService()
        {
            var container = new UnityContainer();
            // the module that the shell's configuration file lists, resolved and initialized as the bootstrapper does
            var module = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Telbebex.InvoicePro.Core.Shell.dll.config")).Root.Element("modules").Element("module");
            ((IModule)container.Resolve(Type.GetType((string)module.Attribute("moduleType"), true))).Initialize();
            Assert.IsType<ExcelExportService>(container.Resolve<IExcelExportService>());
        }

        [Fact]
        public void ExportWritesTitlesAndValuesAsTheServiceConfiguresThem()
        {
            var table = Table(("Number", typeof(int)), ("Amount", typeof(decimal)), ("strPartner", typeof(string)));
            table.Rows.Add(7, 12.5m, "Телбебекс ООД");
            table.Rows.Add(8, 3m, "Клиент ЕООД");
            Translator.Current.ProductResourceManager = new Strings();
            Translator.Current.Culture = CultureInfo.GetCultureInfo("bg");
            var sheet = RecordingSheet.Create("Sheet1");

            object info = FillTable(sheet, table, 2, 2, new Service().Columns(table));

            Assert.Equal("L:Number", sheet.Cells[(1, 3)]);
            Assert.Equal("L:Партньор", sheet.Cells[(1, 5)]);
            Assert.Equal(new[] { "N:7", "F:12.5", "L:Телбебекс ООД" }, new[] { sheet.Cells[(2, 3)], sheet.Cells[(2, 4)], sheet.Cells[(2, 5)] });
            Assert.Equal(new[] { "N:8", "F:3", "L:Клиент ЕООД" }, new[] { sheet.Cells[(3, 3)], sheet.Cells[(3, 4)], sheet.Cells[(3, 5)] });
            Assert.Equal(9, sheet.Cells.Count);
            Assert.Equal(4, Info<int>(info, "LastRow"));
            Assert.False(Info<bool>(info, "IsMultiSheetsExport"));

            Assert.Equal(0, Info<int>(FillTable(sheet, table.Clone(), 2, 2, new Service().Columns(table)), "LastRow"));
            Assert.Equal(9, sheet.Cells.Count);
        }

        [Fact]
        public void ColumnTypesRecordNumbersMergesAndSums()
        {
            var table = Table(("Count", typeof(string)), ("Price", typeof(decimal)), ("Note", typeof(string)), ("Date", typeof(object)));
            table.Rows.Add("5", 1.25m, "=A1", new DateTime(2026, 3, 15));
            table.Rows.Add("x", DBNull.Value, DBNull.Value, "15.03.2026");
            var columns = new List<ExcelExportColumn>
            {
                new ExcelExportColumn("Count", 1, ExcelExportColumnType.Integer),
                new ExcelExportColumn("Price", 2, 1, ExcelExportColumnType.Decimal, true),
                new ExcelExportColumn("Note", 4, ExcelExportColumnType.String),
                new ExcelExportColumn("Date", 5, ExcelExportColumnType.DateTime),
                new ExcelExportColumn("No", 6, ExcelExportColumnType.RecordNumber),
            };
            var sheet = RecordingSheet.Create("Sheet1");

            FillTable(sheet, table, 1, 1, columns);

            // integers parsed from text, or nothing; decimals, empty for no value; text, formulas kept as formulas
            Assert.Equal("N:5", sheet.Cells[(1, 1)]);
            Assert.False(sheet.Cells.ContainsKey((2, 1)));
            Assert.Equal(new[] { "F:1.25", "L:" }, new[] { sheet.Cells[(1, 2)], sheet.Cells[(2, 2)] });
            Assert.Equal(new[] { "=A1", "L:" }, new[] { sheet.Cells[(1, 4)], sheet.Cells[(2, 4)] });
            // dates as dates in the date format, anything else in a date column left empty
            Assert.Equal(new[] { "D:" + new DateTime(2026, 3, 15).ToString("dd/MM/yyyy"), "L:" }, new[] { sheet.Cells[(1, 5)], sheet.Cells[(2, 5)] });
            Assert.Contains("DD/MM/YYYY", sheet.Formats);
            Assert.Equal(new[] { "L:1", "L:2" }, new[] { sheet.Cells[(1, 6)], sheet.Cells[(2, 6)] });
            // the merged column spans two cells in each row and in its sum below the data
            Assert.Equal(new[] { "R1C2:R1C3", "R2C2:R2C3", "R3C2:R3C3" }, sheet.Merged);
            Assert.Equal("=SUM(B1:C2)", sheet.Cells[(3, 2)]);
        }

        [Fact]
        public void TablesPastThe2003RowLimitGoOnInFurtherSheets()
        {
            var table = Table(("Qty", typeof(int)));
            for (int i = 0; i < 65537; i++)
            {
                table.Rows.Add(i % 2 == 0 ? 1 : 2);
            }

            var columns = new List<ExcelExportColumn>
            {
                new ExcelExportColumn("Qty", 1, ExcelExportColumnType.Integer, true),
                new ExcelExportColumn("No", 2, ExcelExportColumnType.RecordNumber),
            };
            var first = RecordingSheet.Create("Sheet1");

            object info = FillTable(first, table, 2, 2, columns);

            var next = Assert.Single(first.Workbook.GetRange(1, first.Workbook.Count - 1));
            Assert.Equal("Sheet1 1", next.Name);
            Assert.Equal(new[] { "N:1", "L:1" }, new[] { first.Cells[(2, 2)], first.Cells[(2, 3)] });
            Assert.Equal(new[] { "N:1", "L:65535" }, new[] { first.Cells[(65536, 2)], first.Cells[(65536, 3)] });
            Assert.False(first.Cells.ContainsKey((65537, 2)));
            Assert.Equal(new[] { "N:2", "L:1" }, new[] { next.Cells[(1, 2)], next.Cells[(1, 3)] });
            Assert.Equal(new[] { "N:1", "L:2" }, new[] { next.Cells[(2, 2)], next.Cells[(2, 3)] });
            // the total of every sheet's rows goes below the last row of the last sheet
            Assert.Equal("F:98305", next.Cells[(3, 2)]);
            Assert.Equal(3, Info<int>(info, "LastRow"));
            Assert.True(Info<bool>(info, "IsMultiSheetsExport"));
        }

        [Fact]
        public void TablesThatPassTheRowLimitBelowTheFirstRowKeepEveryRowWithTitlesAndDateFormat()
        {
            var table = Table(("Date", typeof(DateTime)));
            for (int i = 0; i < 65535; i++)
            {
                table.Rows.Add(new DateTime(2026, 3, 15).AddDays(i % 2));
            }

            var first = RecordingSheet.Create("Sheet1");

            FillTable(first, table, 3, 1, new List<ExcelExportColumn> { new ExcelExportColumn("Date", 1, ExcelExportColumnType.DateTime) });

            // rows 3 to 65536 on the first sheet below its title, the last row on the next sheet, all in the date format
            Assert.Equal("L:Date", first.Cells[(2, 1)]);
            Assert.Equal("D:" + new DateTime(2026, 3, 15).ToString("dd/MM/yyyy"), first.Workbook[1].Cells[(1, 1)]);
            Assert.Equal(new[] { "DD/MM/YYYY" }, first.Formats.Distinct());
            Assert.Equal(new[] { "DD/MM/YYYY" }, first.Workbook[1].Formats);
        }

        private class Service : ExcelExportService
        {
            public Service()
                : base(null)
            {
            }

            public IList<ExcelExportColumn> Columns(DataTable table) => this.GetExportConfiguration(table);
        }

        private class Strings : ResourceManager
        {
            public override string GetString(string name, CultureInfo culture) => culture.Name == "bg" && name == "strPartner" ? "Партньор" : null;
        }
    }
}
