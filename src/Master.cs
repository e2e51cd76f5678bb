using System.Linq;

namespace TORVIRIA
{
    /// <summary>
    /// Process-wide single instances shared by every request, so each must tolerate concurrent use.
    /// The static constructor runs once on first access. If any constructor throws, every later
    /// access to Master fails with TypeInitializationException.
    /// </summary>
    public static class Master
    {
        /// <summary>
        /// Response Manager, to manage all response related for
        /// return-value given by query-execution which called by 
        /// the web application
        /// </summary>
        public static CommandResponse Response;

        /// <summary>
        /// DataBase Manager, to manage all mysql command requested
        /// by web application.
        /// </summary>
        public static DataBaseManager DataBase;

        /// <summary>
        /// StartUp Manager, to manage all the setting and configuration
        /// given by the web administrator.
        /// </summary>
        public static StartupManager StartUp;

        /// <summary>
        /// Form Manager, manage all data downloaded from the form given 
        /// by the user and convert in the desired data accessible for
        /// mysql database.
        /// </summary>
        public static FormManager Form;

        /// <summary>
        /// Utility Manager, control special function, such as: write log
        /// sending email, and getting data from database (not query)
        /// </summary>
        public static UtilityManager Utility;

        /// <summary>
        /// SecurityManager for hashing data, etc...
        /// </summary>
        public static hashManager Hash;

        /// <summary>
        /// EncryptManager for secure data on uploaded data and qeurystring
        /// </summary>
        public static EncryptorManager Encryptor;

        /// <summary>
        /// Create static manager of all the manager
        /// </summary>
        static Master()
        {
            Response = new CommandResponse();
            DataBase = new DataBaseManager();
            StartUp = new StartupManager();
            Form = new FormManager();
            Utility = new UtilityManager();
            Hash = new hashManager();
            Encryptor  = new EncryptorManager();
        }
    } 
}
