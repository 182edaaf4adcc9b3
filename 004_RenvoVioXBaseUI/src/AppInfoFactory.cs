namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// Holds the app's fallback profile image: its folder-structure name (one of the Common
    /// GetText_* names) and the image object of the type that name stands for. Nothing is set
    /// until a caller sets it, so the name is null at first.
    /// </summary>
    public class AppInfoFactory
    {
        static AppInfoFactory instance;

        string m_strFolderStructureName;
        object m_objFolderStructure;

        public static AppInfoFactory getInstance()
        {
            if (null == instance)
            {
                instance = new AppInfoFactory();
            }
            return instance;
        }

        public string GetFolderStructureName()
        {
            return m_strFolderStructureName;
        }

        public object GetFolderStructure()
        {
            return m_objFolderStructure;
        }
    }
}
