namespace Outlook.WorkItems.Extension.Managers
{
    /// <summary>
    /// This class represents the Favorite Team Project enity
    /// This entity is used to store the Team Project Link Information into an
    /// a Visual Studio specific folder inside the user application data
    /// </summary>
    public class FavoriteTeamProject
    {
        #region Ctor
        /// <summary>
        /// The URI and the three alternative addresses start as empty strings rather than null, so
        /// readers can use them without null checks. TeamServerName and TeamProjectName have no
        /// such default and stay null until they are assigned. IsDefault starts false.
        /// </summary>
        public FavoriteTeamProject()
        {
            WssAlternativeAddress = "";
            RServerAlternativeAddress = "";
            RServiceAlternativeAddress = "";
            TeamServerUri = "";
            
        }
        #endregion

        #region Properties
        /// <summary>
        /// This property stores the information about the uri of the team server
        /// </summary>
        public string TeamServerUri 
        { 
            get;
            set;
        }
        /// <summary>
        /// This property stores the information about the team server's name.
        /// Mainly stored to populate user-friendly information when adding the Team Project Link
        /// </summary>
        public string TeamServerName
        {
            get;
            set;
        }

        /// <summary>
        /// This property stores the information about the team project name.
        /// Mainly stored to populate user-friendly information when adding the Team Project Link
        /// </summary>
        public string TeamProjectName
        {
            get;
            set;
        }

        /// <summary>
        /// This property stores if the Favorite Team Project should be linked to the default folder
        /// </summary>
        public bool IsDefault
        {
            get;
            set;
        }

        /// <summary>
        /// This property stores the information about the alternative address by which the TfsServer should be accessed
        /// </summary>
        public string WssAlternativeAddress
        {
            get;
            set;
        }

        /// <summary>
        /// This property stores the information about the alternative address by which the RServer should be accessed
        /// </summary>
        public string RServerAlternativeAddress
        {
            get;
            set;
        }

        /// <summary>
        /// This property stores the information about the alternative address by which  the build service should be accessed
        /// </summary>
        public string RServiceAlternativeAddress
        {
            get;
            set;
        }

        #endregion
    }
}
