/*
 * Keeps the install directory on the machine-wide Path variable: Install appends it and Uninstall
 * strips it. Both build the same entry from the InstallPath context parameter, so the text removed
 * matches the text added. Commit and Rollback only defer to the base Installer.
 */
using System;
using System.Collections;
using System.Security.Permissions;
using System.Configuration.Install;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace install_lib{
    /// <summary>
    /// This attribute lets installer tooling such as InstallUtil find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        /// <summary>
        /// Called on install.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            // add the install dir to the PATH environment variable.
            string path = Environment.GetEnvironmentVariable("Path", EnvironmentVariableTarget.Machine);
            // One trailing backslash is dropped and a separator is added, so "C:\App\" becomes
            // "C:\App;".
            string newPath = Regex.Replace(Context.Parameters["InstallPath"], @"[\\]$", "") + ";";
            if (path == null)
            {
                path = newPath;
            }
            else if (path.EndsWith(";"))
            {
                path += newPath;
            }
            else
            {
                // Without the inserted semicolon, the new directory would merge into the last
                // existing entry.
                path = path + ";" + newPath;
            }
            Environment.SetEnvironmentVariable("Path", path, EnvironmentVariableTarget.Machine);
        }

        /// <summary>
        /// Called on commit.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }

        /// <summary>
        /// Called on rollback.
        /// </summary>
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
        }

        /// <summary>
        /// Called on uninstall.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            // remove the install dir from the PATH environment variable.
            string path = Environment.GetEnvironmentVariable("Path", EnvironmentVariableTarget.Machine);
            string installPath = Context.Parameters["InstallPath"];
            installPath = Regex.Replace(installPath, @"[\\]$", "");
            installPath += ";";
            // Removes each occurrence of the exact "dir;" text, so an entry written any other way
            // stays.
            path = path.Replace(installPath, "");
            Environment.SetEnvironmentVariable("Path", path, EnvironmentVariableTarget.Machine);
        }
    }
}
