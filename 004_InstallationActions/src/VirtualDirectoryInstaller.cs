/*
 * Registers IIS virtual directories for the demo folders shipped under the install directory, and
 * removes them again on rollback or uninstall. Install clears any earlier "BuilderEditorDemos"
 * entry of either schema class under site 1's root. It then creates that entry pointing at
 * InstallDir\Demos and adds "CS" and "VB" children under it as applications. A status form runs on
 * its own thread while this happens. The root entry and the install directory are each read once
 * and cached in fields.
 */
using System;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.IO;
using System.DirectoryServices;
using System.Configuration.Install;

namespace InstallationActions
{
    /// <summary>
    /// The attribute lets installer tooling find this class and run its overrides.
    /// </summary>
    [RunInstallerAttribute(true)]
    public class VirtualDirectoryInstaller : Installer
    {
        #region Member Variables
        /// <summary>
        /// Filled on first RootEntry access and reused by every later lookup, create and remove.
        /// </summary>
        private DirectoryEntry _rootEntry = null;
        /// <summary>
        /// Written by InitializeStatusForm before the thread starts, then read by ShowStatusForm on
        /// that thread.
        /// </summary>
        private StatusForm _statusForm = null;
        private string _installDir = null;
        #endregion

        #region Constructors
        public VirtualDirectoryInstaller()
        {
        }
        #endregion


        #region Installer overrides
        private string InstallDir
        {
            get
            {
                // Reads the "InstallDir" context parameter once and throws if it is absent. One
                // trailing '.' is stripped, so "C:\App\." becomes "C:\App\".
                if (_installDir == null)
                {
                    _installDir = Context.Parameters["InstallDir"];
                    if (_installDir == null)
                        throw new ApplicationException("Undefined installation directory.");
                    if (_installDir.Length > 0 && _installDir[_installDir.Length-1] == '.')
                        _installDir = _installDir.Remove(_installDir.Length-1, 1);
                }
                return _installDir;
            }
        }

        /// <summary>
        /// The base installer runs first; any failure below is rethrown, which fails the install
        /// step.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            StatusForm statusForm = null;
            try
            {
                // display a status form
                statusForm = InitializeStatusForm();
                statusForm.SetStatus(50, "Creating examples...");

                // For an InstallDir of "C:\App\" this gives "C:\App\Demos".
                string examplesDir = Path.Combine(InstallDir, "Demos");

                // remove any existing
                if (!RemoveVirtualDirectory(RootEntry, "BuilderEditorDemos", "IIsWebDirectory"))
                    RemoveVirtualDirectory(RootEntry, "BuilderEditorDemos", "IIsWebVirtualDir");

                // The parent entry must exist before its children are added under it. It is not an
                // application, while CS and VB are.
                DirectoryEntry buildEntry = CreateVirtualDirectory(RootEntry, "BuilderEditorDemos", examplesDir, false, "IIsWebDirectory");
                CreateVirtualDirectory(buildEntry, "CS", Path.Combine(examplesDir, "CS"), true, "IIsWebVirtualDir");
                CreateVirtualDirectory(buildEntry, "VB", Path.Combine(examplesDir, "VB"), true, "IIsWebVirtualDir");

                // wait...
                statusForm.SetStatus(100, "Installation actions complete...");
                // Gives the user a second to read the final status before the finally block hides
                // the form.
                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                // Only the original message text is kept, inside a new ApplicationException.
                throw new ApplicationException(String.Format("Unable to create examples: {0}", ex.Message));
            }
            finally
            {
                // Null when InitializeStatusForm itself threw.
                if(statusForm != null)
                    statusForm.Hide();
            }
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            try
            {
                // Tries the IIsWebDirectory class first and stops if it matched. All errors are
                // swallowed so rollback itself cannot fail.
                if (RemoveVirtualDirectory(RootEntry, "BuilderEditorDemos", "IIsWebDirectory"))
                    return;
                RemoveVirtualDirectory(RootEntry, "BuilderEditorDemos", "IIsWebVirtualDir");
            }
            catch
            {
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            // Same removal order as Rollback, but exceptions here propagate to the caller.
            if (RemoveVirtualDirectory(RootEntry, "BuilderEditorDemos", "IIsWebDirectory"))
                return;
            RemoveVirtualDirectory(RootEntry, "BuilderEditorDemos", "IIsWebVirtualDir");
        }
        #endregion

        #region Status form
        private StatusForm InitializeStatusForm()
        {
            _statusForm = new StatusForm();
            // display the form in a separate thread to not block the main execution 
            Thread thread = new Thread(new ThreadStart(ShowStatusForm));
            // The thread reference is dropped; the form is reached only through _statusForm.
            thread.Start();
            thread = null;
            return _statusForm;
        }

        private void ShowStatusForm()
        {
            _statusForm.ShowDialog();
        }
        #endregion


        #region Virtual directory management
        private DirectoryEntry RootEntry
        {
            get
            {
                // Binds to the root of IIS site number 1 on the local machine.
                if (_rootEntry == null)
                    _rootEntry = new DirectoryEntry("IIS://" + Environment.MachineName + "/W3SVC/1/Root");
                return _rootEntry;
            }
        }

        private DirectoryEntry CreateVirtualDirectory(DirectoryEntry rootEntry, 
            string virtualDirName, string virtualDirPath, bool isApplication, string schemaName)
        {
            // find existing IISWebVirtualDir
            DirectoryEntry virtualDir = null;
            try
            {
                // Any lookup error is treated as not found, which leads to creating the entry.
                virtualDir = FindVirtualDirectory(rootEntry, virtualDirName, schemaName);
            }
            catch { }

            // not found?
            if (virtualDir == null)
            {
                // create it
                string className = rootEntry.SchemaClassName.ToString();
                virtualDir = rootEntry.Children.Add(virtualDirName, className);
                if (virtualDir == null)
                    throw new ApplicationException("Invalid virtual directory entry.");
            }

            // set path
            virtualDir.Properties["Path"][0] = virtualDirPath;

            // clear application settings for non-application folders
            if (!isApplication)
            {
                // Empty strings blank out these application settings on a non-application folder.
                virtualDir.Properties["AppFriendlyName"][0] = String.Empty;
                virtualDir.Properties["AppRoot"][0] = String.Empty;
            }

            // Only an application is created as one, and it is committed in the same
            // CommitChanges call as the path.
            if (isApplication)
                virtualDir.Invoke("AppCreate", false);
            virtualDir.CommitChanges();

            // success
            return virtualDir;
        }

        /// <summary>
        /// Matches name and schema class case-insensitively under the invariant culture. It returns
        /// the first child matching both, or null.
        /// </summary>
        private DirectoryEntry FindVirtualDirectory(DirectoryEntry root, 
            string virtualDirName, string schemaName)
        {
            // try to find virtual directory
            foreach (DirectoryEntry subEntry in root.Children)
                if (String.Compare(subEntry.Name, virtualDirName, true, 
                    System.Globalization.CultureInfo.InvariantCulture) == 0)
                    if (String.Compare(subEntry.SchemaClassName, schemaName, true, 
                        System.Globalization.CultureInfo.InvariantCulture) == 0)
                        return subEntry;
            return null;    // not found
        }

        /// <summary>
        /// Returns false when nothing matched, so callers can retry with the other schema class.
        /// The removal is committed on the parent entry.
        /// </summary>
        private bool RemoveVirtualDirectory(DirectoryEntry root, 
            string virtualDirName, string schemaName)
        {
            // find existing virtual directory, remove and apply changes
            DirectoryEntry virtualDir = FindVirtualDirectory(root, virtualDirName, 
                schemaName);
            if (virtualDir == null)
                return false;  // failed
            root.Children.Remove(virtualDir);
            root.CommitChanges();
            return true;    // success
        }
        #endregion
    }
}
