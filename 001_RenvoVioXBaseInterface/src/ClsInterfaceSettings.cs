/*
 * Lazily creates and hands out one shared ClsVariableSettings, using double-checked locking so
 * that concurrent first calls create only one instance.
 */
using System;

namespace RenvoVio.X.Base.Interface
{
    public class ClsInterfaceSettings
    {
        static volatile ClsVariableSettings m_instanceSettins;

        static object m_objSyncRoot = new Object();

        public ClsInterfaceSettings()
        {

        }

        public static ClsVariableSettings getInstance()
        {
            // volatile lets this unlocked check see an instance that another thread has already
            // published.
            if (m_instanceSettins == null)
            {
                lock (m_objSyncRoot)
                {
                    if (m_instanceSettins == null)
                    {
                        m_instanceSettins = new ClsVariableSettings();
                    }
                }
            }
            return m_instanceSettins;
        }

    }
}
