/*
 * Defines a one-table DataSet for postal-code rows. None of the nine column names match DsColumns'
 * flag rule, so every column is typed object.
 */
namespace ChurchManager.Library
{
    using System.Data;

    /// <summary>
    /// DsAddressZipCode : 우편번호 테이블 (형식화된 데이터셋, .xsd 없이 손으로 씀)
    /// </summary>
    public partial class DsAddressZipCode : DataSet
    {
        public DsAddressZipCode()
        {
            this.DataSetName = "DsAddressZipCode";
            this.Tables.Add(new ZIPCODE_KORDataTable());
        }

        /// <summary>
        /// If this name string and the one in the table's constructor ever differ, the getter
        /// returns null instead of throwing.
        /// </summary>
        public ZIPCODE_KORDataTable ZIPCODE_KOR { get { return (ZIPCODE_KORDataTable)this.Tables["ZIPCODE_KOR"]; } }

        public class ZIPCODE_KORDataTable : DataTable
        {
            public ZIPCODE_KORDataTable() : base("ZIPCODE_KOR")
            {
                DsColumns.Add(this, "ZIPCODE SIDO GUGUN DONG RI ADDRESS GRID_ZIP_F GRID_ZIP_L GRID_ZIP");
            }
        }
    }
}
