/*
 * Builds and runs Access queries over the Journal table for a date range taken from a
 * JournalBrowserParam. The browser path loads the filtered journal rows and then the distinct
 * usernames seen in the same range, while the session path loads only the journal rows. Both
 * private loaders set the shared TableName before querying, so each sets its own value rather than
 * relying on the previous call. A DataTierException from a loader is rewrapped with a
 * query-specific message.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using Sherpa.BSTierInterface;
using Sherpa.DataTierInterface;
using Topos.TPDataTier;

namespace WelmeTo.StarData
{
    public class JournalDataAccess : MSAccessOLE, IGetData
    {
        public JournalDataAccess(OleDbConnection connection) :
            base(connection)
        {
            TableName = "Journal";
        }

        private void GetJournalData(System.Data.DataSet dataSet, ISetupParams brParam)
        {
            // Reset here because GetUserData leaves TableName as Users, and GetBrowserData runs
            // both loaders on the same instance.
            TableName = "Journal";
            StringBuilder sqlText;

            //Query data between StartDate and EndDate.      
            JournalBrowserParam jParam = (JournalBrowserParam)brParam;

            sqlText = new StringBuilder("SELECT ");
            sqlText.Append(" Application, DateTime, ");
            sqlText.Append(" T.Label AS [Severity], ");
            sqlText.Append(" Username, J.Description, Details ");
            sqlText.Append(" FROM (Journal J");
            // The join replaces the numeric severity with its label from _JournalTypes, and rows
            // whose severity has no matching Id are dropped.
            sqlText.Append(" INNER JOIN _JournalTypes T ON J.Severity = T.Id)");
            sqlText.Append(" WHERE J.DateTime >= @StartDate and J.DateTime <= @EndDate ");

            // Determine if the user wants to filter the severity level.
            OleDbCommand cmd;

            string[] severity = new string[4];

            // index counts the checked severities and is the next free slot, and each checked box
            // adds one equality test.
            int index = 0;
            if (jParam.InfoSeverity)
            {
                severity[index++] = " J.Severity = 0";

            }
            if (jParam.AlertSeverity)
            {
                severity[index++] = " J.Severity = 1";
            }
            if (jParam.ErrorSeverity)
            {
                severity[index++] = " J.Severity = 2";

            }
            // With none checked no severity clause is added, so all severities are returned; with
            // Info and Error checked this appends AND ( J.Severity = 0 OR J.Severity = 2).
            if (index >= 1)
            {
                sqlText.Append("AND (");
                sqlText.Append(severity[0]);
                for (int i = 1; i < index; i++)
                {
                    sqlText.Append(
                        " OR");
                    sqlText.Append(severity[i]);
                }
                sqlText.Append(")");
            }

            //Determine if the user wants to filter by any user names.
            bool filterUsers = jParam.UserList != null && jParam.UserList.Count > 0;
            // Each user gets its own numbered placeholder, so two users produce AND (J.UserName =
            // @UserName0 OR J.UserName = @UserName1), and a null or empty list adds no user
            // filter.
            if (filterUsers)
            {
                sqlText.Append("AND (");
                sqlText.Append("J.UserName = @UserName0");
                for (int i = 1; i < jParam.UserList.Count; i++)
                {
                    sqlText.Append(" OR J.UserName = @UserName");
                    sqlText.Append(i);
                }
                sqlText.Append(")");
            }

            sqlText.Append(" ORDER BY J.DateTime ");

            cmd = new OleDbCommand(sqlText.ToString(), Connection);
            cmd.Parameters.Add("@StartDate", OleDbType.Date, 8).Value = jParam.StartDate;
            cmd.Parameters.Add("@EndDate", OleDbType.Date, 8).Value = jParam.EndDate;
            // Parameters are added in the order their placeholders appear in the SQL, dates first
            // and then users, because OleDb binds by position.
            if (filterUsers)
            {
                for (int i = 0; i < jParam.UserList.Count; i++)
                {
                    cmd.Parameters.Add("@UserName" + i, OleDbType.VarWChar).Value = jParam.UserList[i];
                }
            }

            try
            {
                LoadDataSet(dataSet, cmd);
            }
            catch (DataTierException ex)
            {
                throw new DataTierException("Failed Loading Journal Data", ex);
            }
        }

        private void GetUserData(System.Data.DataSet dataSet, ISetupParams brParam)
        {
            TableName = "Users";
            StringBuilder sqlText;

            JournalBrowserParam jParam = (JournalBrowserParam)brParam;

            // Uses the same date range but not the severity or user filters, so the list covers
            // everyone with an entry in the range.
            sqlText = new StringBuilder("SELECT DISTINCT");
            sqlText.Append(" Username");
            sqlText.Append(" FROM Journal J");
            sqlText.Append(" WHERE J.DateTime >= @StartDate and J.DateTime <= @EndDate ");

            OleDbCommand cmd = new OleDbCommand(sqlText.ToString(), Connection);
            cmd.Parameters.Add("@StartDate", OleDbType.Date, 8).Value = jParam.StartDate;
            cmd.Parameters.Add("@EndDate", OleDbType.Date, 8).Value = jParam.EndDate;

            try
            {
                LoadDataSet(dataSet, cmd);
            }
            catch (DataTierException ex)
            {
                throw new DataTierException("Failed Loading Journal User Data", ex);
            }
        }

        public void GetBrowserData(DataSet dataSet, ISetupParams brParam)
        {
            GetJournalData(dataSet, brParam);
            GetUserData(dataSet, brParam);
        }

        public void GetSessionData(DataSet dataSet, ISetupParams brParam)
        {
            GetJournalData(dataSet, brParam);
        }
    }


}
