/*
 * Defines a DataSet with three report tables whose columns all come from DsColumns.Add. None of
 * the names match its flag rule, so every column is object. The income and expense tables share
 * one column list. The combined table puts in_ and out_ columns side by side on one row.
 */
namespace ChurchManager.Library
{
    using System.Data;

    /// <summary>
    /// DsDataReport : 재정 보고서용 집계 테이블 (형식화된 데이터셋, .xsd 없이 손으로 씀)
    /// </summary>
    public partial class DsDataReport : DataSet
    {
        public DsDataReport()
        {
            this.DataSetName = "DsDataReport";
            this.Tables.Add(new Finance_In_StaticDataTable());
            this.Tables.Add(new Finance_Out_StaticDataTable());
            this.Tables.Add(new Finance_InOut_StaticDataTable());
        }

        /// <summary>
        /// Each getter returns null, not an exception, if its name string and the table's
        /// constructor name differ.
        /// </summary>
        public Finance_In_StaticDataTable Finance_In_Static { get { return (Finance_In_StaticDataTable)this.Tables["Finance_In_Static"]; } }
        public Finance_Out_StaticDataTable Finance_Out_Static { get { return (Finance_Out_StaticDataTable)this.Tables["Finance_Out_Static"]; } }
        public Finance_InOut_StaticDataTable Finance_InOut_Static { get { return (Finance_InOut_StaticDataTable)this.Tables["Finance_InOut_Static"]; } }

        public class Finance_In_StaticDataTable : DataTable
        {
            public Finance_In_StaticDataTable() : base("Finance_In_Static")
            {
                // This list is the same as Finance_Out_Static's, so a row from one fits the
                // other's columns.
                DsColumns.Add(this, "ex_Amount ex_Account ex_Account_path ex_Type c1_code c2_code c3_code c1_text c2_text c3_text");
            }
        }

        public class Finance_Out_StaticDataTable : DataTable
        {
            public Finance_Out_StaticDataTable() : base("Finance_Out_Static")
            {
                DsColumns.Add(this, "ex_Amount ex_Account ex_Account_path ex_Type c1_code c2_code c3_code c1_text c2_text c3_text");
            }
        }

        public class Finance_InOut_StaticDataTable : DataTable
        {
            public Finance_InOut_StaticDataTable() : base("Finance_InOut_Static")
            {
                // The list is joined from literals that end in a space; dropping a trailing space
                // would fuse two names into one column.
                DsColumns.Add(this,
                    "column_type in_ex_Account in_ex_Account_path in_ex_Amount in_ex_type in_c1_code in_c2_code in_c3_code " +
                    "in_c1_text in_c2_text in_c3_text out_ex_Account out_ex_Account_path out_ex_Amount out_c1_code out_c2_code " +
                    "out_c3_code out_c1_text out_c2_text out_c3_text in_comment out_comment");
            }
        }
    }
}
