// Replacement for Magicodes.IE's Excel importer, which no package registry here serves: only the
// members the tray import calls. It reads the first sheet with MiniExcel; the model names its
// columns with ImporterHeader.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Magicodes.ExporterAndImporter.Core;
using Magicodes.ExporterAndImporter.Core.Models;
using MiniExcelLibs;

namespace Magicodes.ExporterAndImporter.Core
{
    /// <summary>
    /// Names the sheet column that fills the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ImporterHeaderAttribute : Attribute
    {
        public string Name { get; set; }
    }
}

namespace Magicodes.ExporterAndImporter.Core.Models
{
    public class ImportResult<T> where T : class
    {
        public ICollection<T> Data { get; set; } = new List<T>();

        /// <summary>
        /// Columns that the model names and the sheet lacks.
        /// </summary>
        public IList<string> TemplateErrors { get; set; } = new List<string>();

        public bool HasError => TemplateErrors.Count > 0;
    }
}

namespace Magicodes.ExporterAndImporter.Excel
{
    public class ExcelImporter
    {
        /// <summary>
        /// Reads the first sheet of the .xlsx file at filePath, one T a row under the header row.
        /// </summary>
        public Task<ImportResult<T>> Import<T>(string filePath) where T : class, new()
        {
            var result = new ImportResult<T>();
            var columns = typeof(T).GetProperties()
                .Select(p => (Property: p, Header: p.GetCustomAttribute<ImporterHeaderAttribute>()?.Name))
                .Where(c => c.Header != null).ToList();
            ICollection<string> sheetColumns = MiniExcel.GetColumns(filePath, useHeaderRow: true);
            foreach (var column in columns.Where(c => !sheetColumns.Contains(c.Header)))
            {
                result.TemplateErrors.Add($"模板缺少列：{column.Header}");
            }
            if (result.HasError)
                return Task.FromResult(result);
            foreach (IDictionary<string, object> row in MiniExcel.Query(filePath, useHeaderRow: true))
            {
                var item = new T();
                foreach (var (property, header) in columns)
                {
                    object value = row[header];
                    if (value != null)
                        property.SetValue(item, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value.ToString()));
                }
                result.Data.Add(item);
            }
            return Task.FromResult(result);
        }
    }
}
