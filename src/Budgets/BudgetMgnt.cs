using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace Budgets
{
    /// <summary>
    /// Budget reads for an event. Every public method starts by calling ClearErrors. Failures are
    /// caught and recorded: DataTable methods return null and GetWeddingBudAmt returns 0.
    /// </summary>
    public class BudgetMgnt
    {
        ClsSQLHelper ocSql;
        Boolean cErrorFlag;
        string cErrorLog;

        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        public bool ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }

        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }

        public BudgetMgnt()
        {
            ocSql = new ClsSQLHelper();
        }

        /// <summary>
        /// The event's budget rows: the item each belongs to and its amount. An item can have
        /// several rows.
        /// </summary>
        public DataTable GetBudgetData(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ItemId");
                ocDataTable.Columns.Add("BudgetAmt", typeof(double));

                string cmdText = "spGetBudgetData";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["ItemId"], ocRecord["BudgetAmt"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetBudgetData :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The budget item master list: id, name and the colour the charts use.
        /// </summary>
        public DataTable GetItemMaster()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ItemId");
                ocDataTable.Columns.Add("ItemName");
                ocDataTable.Columns.Add("ColorName");

                string cmdText = "spGetItemMaster";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, ((SqlParameter[])(null)));
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["ItemId"], ocRecord["ItemName"], ocRecord["ColorName"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetItemMaster :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The event's total budget amount; 0 when it has none, so 0 is an error only when
        /// ErrorFlag is set.
        /// </summary>
        public double GetWeddingBudAmt(int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetWeddingBudAmt";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                object oAmt = this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                // No row and a NULL total both mean no budget yet.
                if (oAmt == null || oAmt == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToDouble(oAmt);
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetWeddingBudAmt :" + e.Message;
                return 0;
            }
        }
    }
}
