/*
 * Defines a DataSet of nine chart tables built in code. Three yearly amount tables get their
 * columns from DsColumns.Add; none of those names match its flag rule, so their columns are all
 * object. The six count tables instead get two typed columns from AddCount. Each table class
 * passes its name to DataTable's constructor, and the matching property looks the table up by that
 * same string and casts it.
 */
namespace ChurchManager.Library
{
    using System.Data;

    /// <summary>
    /// DsChartControl : 그래프용 집계 테이블 (형식화된 데이터셋, .xsd 없이 손으로 씀)
    /// </summary>
    public partial class DsChartControl : DataSet
    {
        /// <summary>
        /// Each table is a fresh instance because a DataTable can belong to only one DataSet at a
        /// time.
        /// </summary>
        public DsChartControl()
        {
            // DataSetName becomes the root element name if the set is written as XML.
            this.DataSetName = "DsChartControl";
            // Tables are added in this order, so their index in Tables follows it.
            this.Tables.Add(new FinanceIncome_AccountOfYearDataTable());
            this.Tables.Add(new FinanceExpose_AccountOfYearDataTable());
            this.Tables.Add(new FinanceExpose_OrganOfYearDataTable());
            this.Tables.Add(new Christ_Member_AllCountDataTable());
            this.Tables.Add(new Christ_Gender_Acount1DataTable());
            this.Tables.Add(new Christ_Gender_Acount2DataTable());
            this.Tables.Add(new Christ_Gender_Acount3DataTable());
            this.Tables.Add(new Christ_Gender_Acount4DataTable());
            this.Tables.Add(new Christ_Duty_AccountDataTable());
        }

        /// <summary>
        /// Tables[name] returns null for an unknown name, so a mismatch between a getter's string
        /// and its base-constructor name yields a null property rather than an exception.
        /// </summary>
        public FinanceIncome_AccountOfYearDataTable FinanceIncome_AccountOfYear { get { return (FinanceIncome_AccountOfYearDataTable)this.Tables["FinanceIncome_AccountOfYear"]; } }
        public FinanceExpose_AccountOfYearDataTable FinanceExpose_AccountOfYear { get { return (FinanceExpose_AccountOfYearDataTable)this.Tables["FinanceExpose_AccountOfYear"]; } }
        public FinanceExpose_OrganOfYearDataTable FinanceExpose_OrganOfYear { get { return (FinanceExpose_OrganOfYearDataTable)this.Tables["FinanceExpose_OrganOfYear"]; } }
        public Christ_Member_AllCountDataTable Christ_Member_AllCount { get { return (Christ_Member_AllCountDataTable)this.Tables["Christ_Member_AllCount"]; } }
        public Christ_Gender_Acount1DataTable Christ_Gender_Acount1 { get { return (Christ_Gender_Acount1DataTable)this.Tables["Christ_Gender_Acount1"]; } }
        public Christ_Gender_Acount2DataTable Christ_Gender_Acount2 { get { return (Christ_Gender_Acount2DataTable)this.Tables["Christ_Gender_Acount2"]; } }
        public Christ_Gender_Acount3DataTable Christ_Gender_Acount3 { get { return (Christ_Gender_Acount3DataTable)this.Tables["Christ_Gender_Acount3"]; } }
        public Christ_Gender_Acount4DataTable Christ_Gender_Acount4 { get { return (Christ_Gender_Acount4DataTable)this.Tables["Christ_Gender_Acount4"]; } }
        public Christ_Duty_AccountDataTable Christ_Duty_Account { get { return (Christ_Duty_AccountDataTable)this.Tables["Christ_Duty_Account"]; } }

        // 그래프(BarSideBySideSeries2D)가 읽는 집계: 이름은 글자(인수), 수는 숫자(값)
        static void AddCount(DataTable argTable)
        {
            // Unlike DsColumns.Add's object columns, these two are typed: string for the label and
            // long for the count.
            argTable.Columns.Add("TOT_ACCOUNT", typeof(string));
            argTable.Columns.Add("TOT_COUNT", typeof(long));
        }

        public class FinanceIncome_AccountOfYearDataTable : DataTable
        {
            public FinanceIncome_AccountOfYearDataTable() : base("FinanceIncome_AccountOfYear")
            {
                // The same four names appear in the two expense tables below, and all of them are
                // object because none matches the flag rule.
                DsColumns.Add(this, "TOT_ACCOUNT_SEQ TOT_ACCOUNT TOT_YEAR TOT_AMOUNT_SUM");
            }
        }

        public class FinanceExpose_AccountOfYearDataTable : DataTable
        {
            public FinanceExpose_AccountOfYearDataTable() : base("FinanceExpose_AccountOfYear")
            {
                DsColumns.Add(this, "TOT_ACCOUNT_SEQ TOT_ACCOUNT TOT_YEAR TOT_AMOUNT_SUM");
            }
        }

        public class FinanceExpose_OrganOfYearDataTable : DataTable
        {
            public FinanceExpose_OrganOfYearDataTable() : base("FinanceExpose_OrganOfYear")
            {
                DsColumns.Add(this, "TOT_ACCOUNT_SEQ TOT_ACCOUNT TOT_YEAR TOT_AMOUNT_SUM");
            }
        }

        public class Christ_Member_AllCountDataTable : DataTable
        {
            public Christ_Member_AllCountDataTable() : base("Christ_Member_AllCount")
            {
                // All six count tables get their columns from AddCount, so changing AddCount
                // changes all six at once.
                AddCount(this);
            }
        }

        /// <summary>
        /// The four gender tables have identical shape and differ only in table name, so code
        /// selects one by its name.
        /// </summary>
        public class Christ_Gender_Acount1DataTable : DataTable
        {
            public Christ_Gender_Acount1DataTable() : base("Christ_Gender_Acount1")
            {
                AddCount(this);
            }
        }

        public class Christ_Gender_Acount2DataTable : DataTable
        {
            public Christ_Gender_Acount2DataTable() : base("Christ_Gender_Acount2")
            {
                AddCount(this);
            }
        }

        public class Christ_Gender_Acount3DataTable : DataTable
        {
            public Christ_Gender_Acount3DataTable() : base("Christ_Gender_Acount3")
            {
                AddCount(this);
            }
        }

        public class Christ_Gender_Acount4DataTable : DataTable
        {
            public Christ_Gender_Acount4DataTable() : base("Christ_Gender_Acount4")
            {
                AddCount(this);
            }
        }

        public class Christ_Duty_AccountDataTable : DataTable
        {
            public Christ_Duty_AccountDataTable() : base("Christ_Duty_Account")
            {
                AddCount(this);
            }
        }
    }
}
