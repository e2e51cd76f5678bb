using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
namespace TORVIRIA
{
    //standard-issue error object
    public class CommandError
    {
        #region DataMember Declaration
        /// <summary>
        /// Holds the enum's integer value, so codes from ReturnCodeEnum and StatusCodeEnum share
        /// one plain int space once stored here.
        /// </summary>
        public int c_errorCode;
        public string c_errorMessage;
        #endregion
        public CommandError(Enum errorCode, string errorMessage)
        {
            // Convert.ToInt32 on an Enum takes its underlying integer, e.g. DB_SCALAR becomes
            // 1006; a non-numeric enum would throw here.
            this.c_errorCode = Convert.ToInt32(errorCode);
            this.c_errorMessage = errorMessage;
        }
        public int ErrorCode
        {
            get
            {
                return this.c_errorCode;
            }
        }
        public string ErrorMessage
        {
            get
            {
                return this.c_errorMessage;
            }
        }

    }

    /// <summary>
    /// One result object per database call: a return code, a status code, an error list and
    /// whichever of rows, affected count or single value the call produced.
    /// </summary>
    public class CommandResponse
    {
        #region DataMember Declaration
        protected ReturnCodeEnum c_returnCode;
        protected StatusCodeEnum c_statusCode;
        protected List<CommandError> c_errorStack;
        protected DataTable c_dataRecords;/*this is an instance of the DataTable class; like a table in the database.*/
        protected int c_dataRowsAffected;/*this holds the number of affected rows after an insert, update, delete.*/
        protected string c_dataSingleResult;/*This holds single result values such as primarykey results.*/
        protected ArrayList c_dataArrayList;/*This holds arrayList of instance of some other class.*/
        private StartupManager StartUp;
        #endregion
        #region CommandResponse Constructor
        public CommandResponse()
        {
            this.c_errorStack = new List<CommandError>();
            this.StartUp = new StartupManager();
        }

        public CommandResponse(ReturnCodeEnum returnCode, StatusCodeEnum statusCode, CommandError error = null)
        {
            this.c_returnCode = returnCode;
            this.c_statusCode = statusCode;
            // The field is always null at this point in a new instance, so the list is always
            // created here.
            if (this.c_errorStack == null)
                this.c_errorStack = new List<CommandError>();
            // A null error adds nothing, so a response can carry an empty error list.
            if (error != null)
                this.c_errorStack.Add(error);
            this.StartUp = new StartupManager();
        }
        #endregion

        #region Setter and Getters
        //The below setter and getter takes in a select query result.
        public void Set_DataRecords(DataTable table)
        {
            this.c_dataRecords = table;
        }
        public DataTable Get_DataRecords()
        {
            return this.c_dataRecords;
        }

        //The below setter and getter takes in the affected rows of
        //an insert, update or delete query.
        public void Set_DataRows(int rows)
        {
            this.c_dataRowsAffected = rows;
        }
        public int Get_DataRows()
        {
            return this.c_dataRowsAffected;
        }

        //The below setter and getter takes in a single result set of a query.
        public void Set_singleResult(string result)
        {
            this.c_dataSingleResult = result;
        }
        public string Get_SingleResult()
        {
            return this.c_dataSingleResult;
        }

        //The below setter and getter takes in a single Array list.
        public void Set_DataArrayList(ArrayList myArraylist)
        {
            this.c_dataArrayList = myArraylist;
        }
        public ArrayList Get_DataArrayList()
        {
            return this.c_dataArrayList;
        }

        //return codes
        public int Get_returnCode()
        {
            return (int)this.c_returnCode;
        }
        public int Get_statusCode()
        {
            return (int)this.c_statusCode;
        }

        //errors
        public void Add_errorStack(CommandError error)
        {
            this.c_errorStack.Add(error);
        }
        public void Set_errorStack(List<CommandError> list)
        {
            // Replaces the whole list; a null list here breaks later adds and GenerateMessage.
            this.c_errorStack = list;
        }
        public List<CommandError> Get_errorStack()
        {
            return this.c_errorStack;
        }
        #endregion

        #region Methods
        public string GenerateMessage()
        {
            return GenerateMessage(this);
        }
        public static string GenerateMessage(CommandResponse Response)
        {
            // Output is HTML, using br tags as line breaks; error text is appended as-is without
            // encoding.
            string msg = "ReturnCode=" + Convert.ToString(Response.Get_returnCode()) + ", StatusCode=" + Convert.ToString(Response.Get_statusCode()) + "<br /><br />";
            // One line per error in insertion order, e.g. "ErrorCode=1006 , ErrorMessage=..."
            // followed by a br tag.
            foreach (CommandError ce in Response.Get_errorStack())
            {
                msg += "ErrorCode=" + Convert.ToString(ce.ErrorCode) + " , ErrorMessage=" + Convert.ToString(ce.ErrorMessage);
                msg += "<br />";
            }
            return msg;
        }
        #endregion

        #region Enumerators
        /*this defines the lists of returncode values*/
        public enum ReturnCodeEnum
        {
            /// <summary>
            /// Zero means success; callers compare these stored values as ints.
            /// </summary>
            RET_SUCCESS = 0,
            RET_FAIL = 1,

            /// <summary>
            /// Codes are grouped by thousands per area: 1000 database, 2000 upload, 3000 security,
            /// 4000 form, 5000 cart, 6000 crawler.
            /// </summary>
            DB_CONNECTFAILED = 1000,
            DB_INVSQLCOMMAND = 1001,
            DB_NORECORD = 1002,
            DB_CONFLICT = 1003,
            DB_SELECTERROR = 1004,
            DB_NONQUERY = 1005,
            DB_SCALAR = 1006,

            UPLOAD_INVFORMAT = 2000,
            UPLOAD_INVFILELIMIT = 2001,
            UPLOAD_FAIL = 2002,

            SE_ENCRYPTFAIL = 3000,
            SE_DECRYPTFAIL = 3001,

            FORM_NOFILE = 4000,
            FORM_LIMIT = 4001,
            FORM_FORMAT = 4002,

            CART_NOJBID = 5000,
            CART_NOPRODUCTID = 5001,

            CRAWLER_INITAL_FAIL = 6000

        }

        //this defines the lists of statuscode values
        public enum StatusCodeEnum
        {
            /// <summary>
            /// Zero means completed, matching RET_SUCCESS on success paths.
            /// </summary>
            STAT_COMPLETED = 0,
            STAT_FAIL = 1,
            STAT_EXCEPTION = 2,
            STAT_CONLOST = 3,
            STAT_INVCREDENTIALS = 4,
            STAT_INVCOMMAND = 5,
            STAT_NODATARECORD = 6,
            STAT_CONFLICT = 7
        }
        #endregion
    }
}
