using System;

namespace Telbebex.Common
{
	/// <summary>
	/// Structure that contains Report element with the information about 
	/// Serialization Report Type and Query 
	/// </summary>
	public struct ReportElement
	{
		/// <summary>
		/// The report type 
		/// </summary>
		public string SerializationReportType;

		/// <summary>
		/// The report name 
		/// </summary>
		public string Name;

		/// <summary>
		/// The SQL string of the custom report
		/// </summary>
		public string SQL;

		/// <summary>
		/// Array of structures contains the name of the groups.The name of the column who contains the field from the Formula 
		/// </summary>
		/// <remarks>
		/// Array of DataColumn
		/// <para><see cref="System.Data.DataColumn"/></para>
		/// </remarks>
		public System.Data.DataColumn[] colExpresion;

	}
}
