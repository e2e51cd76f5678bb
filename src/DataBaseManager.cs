/*This is the manager for all database transactions. This class takes the datbasestring from 
  StartupManager.cs and connects to database. It executes the sq commands*/

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data;
using TORVIRIA;
namespace TORVIRIA
{
    /// <summary>
    /// Every public call returns a CommandResponse instead of throwing; failures are logged and
    /// reported through codes and the error list.
    /// </summary>
    public class DataBaseManager
    {
        /// the StartUp variable for this class
        private StartupManager StartUp;

        /// <summary>
        /// Class constructor, creates the StartupManager instance
        /// </summary>
        public DataBaseManager()
        {
            this.StartUp = new StartupManager();
        }

        //To execute Insert, Delete, Update, Select Commands.
        public CommandResponse ExpressCommand(TrasactSQLEnum transact_sql, string table_name, string[,] param, string clause = "", string[,] clause_value = null)
        {
            /*insert command checking and set up*/
            CommandResponse EXCMD;
            // Only the empty string is caught here; a null table name passes through into the
            // built SQL text.
            if (table_name == "")
            {
                EXCMD = new CommandResponse(CommandResponse.ReturnCodeEnum.DB_CONNECTFAILED, CommandResponse.StatusCodeEnum.STAT_INVCOMMAND);
                EXCMD.Add_errorStack(new CommandError(CommandResponse.ReturnCodeEnum.DB_CONNECTFAILED, "Unable to connect to Server. Table to connect was not provided."));
                return EXCMD;
            }
            string commandText = "";
            string paramList = "";
            // Sized for SET values plus WHERE values, so UPDATE can hold both in one array; INSERT
            // and DELETE replace it with their own arrays.
            string[,] ParamPlaceholder = new string[param.GetLength(0) + (clause_value==null?0:clause_value.GetLength(0)), 3];
            // use switch statement to execute corresponding command
            switch (transact_sql)
            {
                // SELECT, SCALAR, INSERT, UPDATE, DELETE
                // SELECT AND SCALAR ARE NOT HANDLED HERE,
                // THE OTHER 3 MUST RECEIVE THEIR PARAMS
                case TrasactSQLEnum.SELECT:
                // These types return null rather than a response, so callers must use
                // ExecuteCommand or ExecuteQuery for them.
                case TrasactSQLEnum.SCALAR:
                    return null;
                case TrasactSQLEnum.INSERT:
                    if (param.GetLength(0) > 0)
                    {
                        for (int i = 0; i < param.GetLength(0); i++)
                        {
                            // Each param row is {name, value, type code}; names are joined like
                            // "@a,@b" and used as the VALUES list.
                            paramList = paramList + (i == 0 ? "" : ",") + param[i, 0]; // Concatenation of Param Array.
                        }
                    }
                    ParamPlaceholder = param; // Assiging param to this string array.
                    // Column names come from the parameter names with "@" removed, e.g.
                    // "@Name,@Qty" gives "INSERT INTO T(Name,Qty) VALUES(@Name,@Qty)".
                    commandText = "INSERT INTO " + table_name + "(" + paramList.Replace("@", "") + ") VALUES(" + paramList + ")";
                    break;
                case TrasactSQLEnum.UPDATE:
                    if (param.GetLength(0) > 0)
                    {
                        for (int i = 0; i < param.GetLength(0); i++)
                        {
                            // Builds "Col=@Col" pairs, e.g. "@Qty" gives "Qty=@Qty".
                            paramList = paramList + (i == 0 ? "" : ",") + param[i, 0].Replace("@", "") + "=" + param[i, 0];
                        }
                    }
                    int v_x = 0;
                    for (int i = 0; i < ParamPlaceholder.GetLength(0); i++) // Initializing and Assigning Paramplaceholder.
                    {
                        // The index restarts when the copy moves from param to clause_value, so
                        // the clause rows follow the SET rows.
                        if (i == param.GetLength(0))
                            v_x = 0;
                        if (i < param.GetLength(0))
                        {
                            ParamPlaceholder[i, 0] = param[v_x, 0];
                            ParamPlaceholder[i, 1] = param[v_x, 1];
                            ParamPlaceholder[i, 2] = param[v_x, 2];
                        }
                        else
                        {
                            ParamPlaceholder[i, 0] = clause_value[v_x, 0];
                            ParamPlaceholder[i, 1] = clause_value[v_x, 1];
                            ParamPlaceholder[i, 2] = clause_value[v_x, 2];
                        }
                        v_x++;
                    }
                    // This puts Paramplaceholder concatenates it 
                    // with other SQL command required to perform that action.
                    commandText = "UPDATE " + table_name + " SET " + paramList + " " + clause;
                    break;
                case TrasactSQLEnum.DELETE:
                    // DELETE binds only the clause values; a clause without values binds none.
                    ParamPlaceholder = clause_value ?? new string[0, 3]; // Assiging param to this string array.
                    commandText = "DELETE FROM " + table_name + " " + clause;
                    break;
                default:
                    EXCMD = new CommandResponse(CommandResponse.ReturnCodeEnum.DB_INVSQLCOMMAND, CommandResponse.StatusCodeEnum.STAT_INVCOMMAND);
                    EXCMD.Add_errorStack(new CommandError(CommandResponse.ReturnCodeEnum.DB_INVSQLCOMMAND, "An unexpected error has occurred. The Webmaster has been notified. We apologize for any inconvenience caused."));
                    return EXCMD;
            }
            // Parameter count comes from the chosen array's row count, so every row gets bound.
            return ExecuteCommand(commandText, ParamPlaceholder, ParamPlaceholder.GetLength(0), transact_sql);
        }

        //This function executes a single command and returns back a response to the 
        // calling application
        public CommandResponse ExecuteCommand(string commandText, string[,] content, int size, TrasactSQLEnum type = TrasactSQLEnum.SELECT, bool storedProcedure = false)
        {
            /*command creation*/

            DbCommand comm = CreateCommand(storedProcedure);
            CommandResponse Response;
            if (null == comm)
            {
                Response = new CommandResponse(CommandResponse.ReturnCodeEnum.DB_CONNECTFAILED, CommandResponse.StatusCodeEnum.STAT_INVCOMMAND);
                Response.Add_errorStack(new CommandError(CommandResponse.ReturnCodeEnum.DB_CONNECTFAILED, "Unable to connect to Server. An unexpected error has occurred. The Webmaster has been notified. We apologize for any inconvenience caused."));
                return Response;
            }
            comm.CommandText = commandText;
            // let's create all of the command parameters
            DbParameter param;
            // Reads the first size rows; size larger than content's row count throws.
            for (int i = 0; i < size; i++)
            {
                param = comm.CreateParameter();
                param.ParameterName = content[i, 0];
                param.Value = content[i, 1];
                // Type codes are "s", "i", "b" and "d"; any other code leaves DbType at the
                // provider default.
                if ("s" == content[i, 2]) param.DbType = System.Data.DbType.String;
                if ("i" == content[i, 2]) param.DbType = System.Data.DbType.Int32;
                if ("b" == content[i, 2]) param.DbType = System.Data.DbType.Boolean;
                if ("d" == content[i, 2]) param.DbType = System.Data.DbType.Decimal;
                comm.Parameters.Add(param);
            }
            // ok, do the dance and do that SQL
            return ReturnCommand(comm, type);
        }//end of ExecuteCommand

        //Executes a raw query and returns the response
        //Return values:
        //CommandResponse
        public CommandResponse ExecuteQuery(string query, TrasactSQLEnum transact = TrasactSQLEnum.SELECT)
        {
            // The query runs as plain text with no parameters, so any values in it are part of the
            // string itself.
            DbCommand comm = CreateCommand();
            CommandResponse Response;
            if (null == comm)
            {
                Response = new CommandResponse(CommandResponse.ReturnCodeEnum.DB_CONNECTFAILED, CommandResponse.StatusCodeEnum.STAT_INVCOMMAND);
                Response.Add_errorStack(new CommandError(CommandResponse.ReturnCodeEnum.DB_CONNECTFAILED, "Unable to connect to Server. An unexpected error has occurred. The Webmaster has been notified. We apologize for any inconvenience caused."));
                return Response;
            }
            comm.CommandText = query;
            return ReturnCommand(comm, transact);
        }//end of ExecuteQuery

        //This function creates a command object with the provided connection details
        //Return values:
        //DbCommand Object | null
        private DbCommand CreateCommand(bool useStoredProcedure = false)
        {/*Instantiation of DbCommand type variable*/
            // Stays null on any failure; every caller checks for null and returns
            // DB_CONNECTFAILED.
            DbCommand comm = null;
            try
            {
                // The connection string is copied fresh from the shared settings on every command.
                StartUp.Set_DBString(Master.StartUp.Get_DBString());
                // ConnectionString(true) supplies the provider invariant name for the factory;
                // ConnectionString(false) supplies the actual connection string.
                DbProviderFactory dbFac = DbProviderFactories.GetFactory(StartUp.ConnectionString(true));
                DbConnection conn = dbFac.CreateConnection();
                conn.ConnectionString = StartUp.ConnectionString(false);
                // The connection is created but not opened; each Execute method opens it and
                // closes it in finally.
                comm = conn.CreateCommand();
                comm.CommandType = useStoredProcedure ?
                    System.Data.CommandType.StoredProcedure : System.Data.CommandType.Text;
            }
            catch (Exception ex)
            {
                Master.Utility.LogException(ex, "Error Code - At Create Command");
            }
            return comm;
        }//End of CreateCommand

        //This function decides based on the TrasactSQLEnum enumerator
        //what function to call to process the incoming data object for the
        //command.
        //Return values:
        //CommandResponse
        private CommandResponse ReturnCommand(DbCommand comm, TrasactSQLEnum transact)
        {
            CommandResponse Response = null;
            switch (transact)
            {
                case TrasactSQLEnum.SELECT:
                    Response = ExecuteSelectCommand(comm);
                    break;
                case TrasactSQLEnum.INSERT:
                case TrasactSQLEnum.UPDATE:
                case TrasactSQLEnum.DELETE:
                    Response = ExecuteNonQuery(comm);
                    break;
                case TrasactSQLEnum.SCALAR:
                    Response = ExecuteScalar(comm);
                    break;
                default:
                    // Only reached for values outside TrasactSQLEnum.
                    Response = new CommandResponse(CommandResponse.ReturnCodeEnum.DB_INVSQLCOMMAND, CommandResponse.StatusCodeEnum.STAT_INVCOMMAND);
                    Response.Add_errorStack(new CommandError(CommandResponse.ReturnCodeEnum.DB_INVSQLCOMMAND, "An unexpected error has occurred. The Webmaster has been notified. We apologize for any inconvenience caused."));
                    break;
            }// end of switch
            return Response;
        }//end of returnCommand

        //The below section have functions that executes different kinds of DB queries/transactions.
        //This is the most common used query type.
        private CommandResponse ExecuteSelectCommand(DbCommand comm)
        {
            /* Select most commion and easy command. The below section executes select command */
            /*instantiation of the below object types*/
            DbDataReader result = null;
            CommandResponse Response = null;
            DataTable v_table = new DataTable();
            DataSet v_dataSet = new DataSet();
            // The table is put in a DataSet so EnforceConstraints can be switched off before Load,
            // letting rows that break inferred keys or nulls still load.
            v_dataSet.Tables.Add(v_table);
            try
            {
                comm.Connection.Open();
                result = comm.ExecuteReader();/*"ExecuteReader function sends the CommandText to the connection and error if any.*/
                v_dataSet.EnforceConstraints = false;
                // Load method Loads a DataTable with a sequence of IDataRecord objects from result variable.
                v_table.Load(result);
                Response = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS, CommandResponse.StatusCodeEnum.STAT_COMPLETED);
                Response.Set_DataRecords(v_table);/*This sets the Database result (v_table) to the response object that is sent to calling app.*/
                // On an exception the reader is not closed here; closing the connection in finally
                // releases it.
                result.Close();
            }
            catch (Exception ex)
            {
                Master.Utility.LogException(ex, "Inside ExecuteSelectCommand");
                Response = new CommandResponse(CommandResponse.ReturnCodeEnum.DB_SELECTERROR, CommandResponse.StatusCodeEnum.STAT_INVCOMMAND);
                Response.Add_errorStack(new CommandError(CommandResponse.ReturnCodeEnum.DB_SELECTERROR, "An unexpected error has occurred. The Webmaster has been notified. We apologize for any inconvenience caused."));
            }
            finally
            {
                comm.Connection.Close();
            }
            return Response;
        }//end of ExecuteSelectCommand

        //This function woud exectue non-query command.
        private CommandResponse ExecuteNonQuery(DbCommand comm)
        {/* ExecuteNonQuery is used to execute Database queries that do not return results. This
          * can be used for inserting, deleting, or updating database records. In each case,
          * the number of affected rows is returned */
            CommandResponse Response = null;
            try
            {
                comm.Connection.Open();
                // The success response is made before execution; if ExecuteNonQuery throws, the
                // catch replaces it.
                Response = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS, CommandResponse.StatusCodeEnum.STAT_COMPLETED);
                // Returns the affected-row count; the value the provider reports for non-DML
                // statements is stored as-is.
                Response.Set_DataRows(comm.ExecuteNonQuery());
            }
            catch (Exception ex)
            {
                Master.Utility.LogException(ex, "Inside ExecuteNonQuery");
                Response = new CommandResponse(CommandResponse.ReturnCodeEnum.DB_NONQUERY, CommandResponse.StatusCodeEnum.STAT_INVCOMMAND);
                Response.Add_errorStack(new CommandError(CommandResponse.ReturnCodeEnum.DB_NONQUERY, "An unexpected error has occurred. The Webmaster has been notified. We apologize for any inconvenience caused."));
            }
            finally
            {
                comm.Connection.Close();
            }
            return Response;
        }//End of ExecuteNonQuery

        //This function executes a Scalar query. Fetches information on single data points.
        private CommandResponse ExecuteScalar(DbCommand comm)
        {/* very simmilar to ExecuteNonQuery. This function is used to retrieve a single value from the desired table*/
            CommandResponse Response = null;
            try
            {
                comm.Connection.Open();
                Response = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS, CommandResponse.StatusCodeEnum.STAT_COMPLETED);
                // A query with no rows makes ExecuteScalar return null, so ToString throws and the
                // result is reported as DB_SCALAR. A database NULL gives an empty string.
                Response.Set_singleResult(comm.ExecuteScalar().ToString());
            }
            catch (Exception ex)
            {
                Master.Utility.LogException(ex, "Inside ExecuteScalar");
                Response = new CommandResponse(CommandResponse.ReturnCodeEnum.DB_SCALAR, CommandResponse.StatusCodeEnum.STAT_INVCOMMAND);
                Response.Add_errorStack(new CommandError(CommandResponse.ReturnCodeEnum.DB_SCALAR, "An unexpected error has occurred. The Webmaster has been notified. We apologize for any inconvenience caused."));
            }
            finally
            {
                comm.Connection.Close();
            }
            return Response;
        }//End of ExecuteScalar

        // This function assigns the SQL command type to be performed.
        public enum TrasactSQLEnum
        {
            /// <summary>
            /// Values are fixed because ExecuteCommand and ExecuteQuery default to SELECT (0).
            /// </summary>
            SELECT = 0,
            INSERT = 1,
            UPDATE = 2,
            DELETE = 3,
            SCALAR = 4
        }
    }//end of DataBaseManager class
}//end of namespace
