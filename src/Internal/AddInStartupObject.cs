using System;
using ESRI.ArcGIS.Desktop.AddIns;

namespace HRT2.Internal
{
    /// <summary>
    /// Stores a reference to ArcMap or ArcCatalog application object at runtime.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    [StartupObject()]
    public sealed class AddInStartupObject : AddInEntryPoint
    {
        /// <summary>
        /// The single host instance whose hook list GetHook reads. It is null before the first
        /// Initialize and after Shutdown.
        /// </summary>
        static AddInStartupObject _sAddInHostManager;
        System.Collections.Generic.List<object> m_addinHooks;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public AddInStartupObject()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        protected override bool Initialize(object hook)
        {
            // The first startup object to initialize becomes the host and returns true. Later ones
            // return false and only add their hook to the host's list, and never twice.
            bool isHostInitializing = (_sAddInHostManager == null);
            if (isHostInitializing)
            {
                _sAddInHostManager = this;
                // Only the host instance gets a list; the m_addinHooks of any other instance stays
                // null.
                m_addinHooks = new System.Collections.Generic.List<object>();
                m_addinHooks.Add(hook);
            }
            else if (!_sAddInHostManager.m_addinHooks.Contains(hook))
            {
                // cannot share the hook object with other add-ins.  Add-in gets a reference to a new
                // startup object injected into the other add-in containing a reference to the valid hook object.
                _sAddInHostManager.m_addinHooks.Add(hook);
            }

            return isHostInitializing;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Shutdown()
        {
            // After this GetHook returns null, and the next Initialize call becomes the host
            // again.
            _sAddInHostManager = null;
            m_addinHooks = null;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static T GetHook<T>() where T : class
        {
            if (_sAddInHostManager != null)
            {
                // Returns the first hook, in the order added, that is assignable to T.
                foreach (object hook in _sAddInHostManager.m_addinHooks)
                {
                    if (hook is T)
                        return hook as T;
                }
            }
            // For a class T this is null, so callers must handle a missing host or no matching
            // hook.
            return default(T);
        }

        /// <summary>
        /// Gets the startup object that initialized.
        /// </summary>
        /// <returns>A reference to the startup object.</returns>
        public static AddInStartupObject GetThis()
        {
            return _sAddInHostManager;
        }
    }

}
