/*
 * Plain data holders: UserData for the logged user, and FileData for one save file's contents and
 * its load and save states, tracked separately with the same FileState values.
 */
namespace pan
{
    public class UserData
    {
        public string userName;
        public string userID;
        public static string DEFAULT_USERNAME = "";

        public UserData(string userName, string userID)
        {
            this.userName = userName;
            this.userID = userID;
        }
    }

    public class FileData
    {
        private string fileName;
        /// <summary>
        /// IsLoaded accepts loaded, corrupt and blank; empty marks a load in progress, and
        /// incomplete marks a failed load or an unfinished save.
        /// </summary>
        public enum FileState { empty, loaded, corrupt, incomplete, blank }
        public string data;
        public string backup;
        public FileState fileStateLoad;
        /// <summary>
        /// Neither constructor sets this field, so it starts as empty, the enum's first value, and
        /// HasSaveProblem returns true until FlagAsSaveSuccessful runs.
        /// </summary>
        public FileState fileStateSave;

        public FileData(string fileName, string m_SaveFormat)
        {
            this.fileName = fileName;
            this.data = m_SaveFormat;
            this.fileStateLoad = FileState.loaded;
        }

        /// <summary>
        /// A blank file holds data "" and still counts as loaded for IsLoaded.
        /// </summary>
        public FileData(string fileName)
        {
            this.fileName = fileName;
            this.fileStateLoad = FileState.blank;
            data = "";
        }

        internal void UpdateData(string m_SaveFormat)
        {
            this.data = m_SaveFormat;
            this.fileStateLoad = FileState.loaded;
        }

        internal void FlagAsSavingProblem()
        {
            this.fileStateSave = FileState.incomplete;
        }

        internal void FlagAsLoadingProblem()
        {
            this.fileStateLoad = FileState.incomplete;
        }

        internal bool IsLoaded()
        {
            if (this.fileStateLoad == FileState.loaded || this.fileStateLoad == FileState.corrupt || this.fileStateLoad == FileState.blank)
            {
                return true;
            }
            return false;
        }

        internal void ClearData()
        {
            this.fileStateLoad = FileState.blank;
            data = "";
        }

        internal void FlagAsLoading()
        {
            this.fileStateLoad = FileState.empty;
        }

        internal void FlagAsSaving()
        {
            this.fileStateSave = FileState.incomplete;
        }

        internal void FlagAsSaveSuccessful()
        {
            this.fileStateSave = FileState.loaded;
        }

        public bool HasSaveProblem()
        {
            if (this.fileStateSave == FileState.incomplete || this.fileStateSave == FileState.empty)
            {
                return true;
            }
            return false;
        }
    }
}
