/*
 * Defines a DataSet with one table, TABLE_LIST, holding one column, TABLE_NAME; the property
 * fetches the table by name and casts it.
 */
namespace ChurchManager.Library
{
    using System.Data;

    /// <summary>
    /// DsCmdHelper_Db_INIT : DB 초기화 점검용 테이블 (형식화된 데이터셋, .xsd 없이 손으로 씀)
    /// </summary>
    public partial class DsCmdHelper_Db_INIT : DataSet
    {
        public DsCmdHelper_Db_INIT()
        {
            this.DataSetName = "DsCmdHelper_Db_INIT";
            this.Tables.Add(new TABLE_LISTDataTable());
        }

        public TABLE_LISTDataTable TABLE_LIST { get { return (TABLE_LISTDataTable)this.Tables["TABLE_LIST"]; } }

        public class TABLE_LISTDataTable : DataTable
        {
            public TABLE_LISTDataTable() : base("TABLE_LIST")
            {
                // TABLE_NAME doesn't match DsColumns' flag rule, so it is typed object.
                DsColumns.Add(this, "TABLE_NAME");
            }
        }
    }
}
