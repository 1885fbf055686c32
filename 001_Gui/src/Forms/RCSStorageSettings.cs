/*
 * Holds storage settings read from a management (WMI) response and writes them back into a request
 * for the set command. Init must run first: it fixes DB mode and loads the storage key, and in DB
 * mode also the server, database and authentication choice. It loads the SQL user and password
 * into SecureStrings only when Windows authentication is off. The property setters let callers
 * edit values, and all of them except certificate are ignored outside DB mode. Each edit can raise
 * the sticky Changed flag, and UpdateParamsForSetCommand then copies the values back into the
 * request as plain strings.
 */
using SylaVex.Common.WMIConstants;
using RalleNix.Utils;
using System.Management;
using System.Security;

namespace Gui.Forms
{
    internal class RCSStorageSettings
    {
        public RCSStorageSettings()
        {
        }

        /// <summary>
        /// Values missing from the response, which come back as null strings, leave the field as it
        /// was, so the SecureStrings keep the empty instances created with the fields. Init never
        /// touches the changed flag.
        /// </summary>
        public void Init(bool DBMode, ManagementBaseObject response)
        {
            _dbmode = DBMode;

            string certString = response[ServiceConstants.GetSetStorageSettings.STORAGE_KEY] as string;
            if (certString != null)
            {
                _certificate = SecureStringUtilities.ConvertToSecureString(certString);
            }

            if (_dbmode)
            {
                _server = response[ServiceConstants.GetSetStorageSettings.DATABASE_SERVER] as string;
                _database = response[ServiceConstants.GetSetStorageSettings.DATABASE_NAME] as string;
                // The SQL user and password are read only when this is false.
                _windowsAuthentication = (bool)response[ServiceConstants.GetSetStorageSettings.WINDOWS_AUTHENTICATION];
                if (!_windowsAuthentication)
                {
                    string sqlUser = response[ServiceConstants.GetSetStorageSettings.SQL_USER_NAME] as string;
                    if (sqlUser != null)
                    {
                        _sqlUser = SecureStringUtilities.ConvertToSecureString(sqlUser);
                    }

                    string sqlPassword = response[ServiceConstants.GetSetStorageSettings.SQL_PASSWORD] as string;
                    if (sqlPassword != null)
                    {
                        _sqlPassword = SecureStringUtilities.ConvertToSecureString(sqlPassword);
                    }
                }
            }
        }

        /// <summary>
        /// Request parameters are set from the current fields, and outside DB mode only the storage
        /// key is written. The SecureStrings are turned back into ordinary strings at this point.
        /// </summary>
        public void UpdateParamsForSetCommand(ManagementBaseObject request)
        {
            request[ServiceConstants.GetSetStorageSettings.STORAGE_KEY] = SecureStringUtilities.ConvertToUnsecureString(_certificate);
            if (_dbmode)
            {
                request[ServiceConstants.GetSetStorageSettings.DATABASE_SERVER] = _server;
                request[ServiceConstants.GetSetStorageSettings.DATABASE_NAME] = _database;
                request[ServiceConstants.GetSetStorageSettings.WINDOWS_AUTHENTICATION] = _windowsAuthentication;
                // The credentials are written even when Windows authentication is on, holding
                // whatever Init or the setters left in them.
                request[ServiceConstants.GetSetStorageSettings.SQL_USER_NAME] = SecureStringUtilities.ConvertToUnsecureString(_sqlUser);
                request[ServiceConstants.GetSetStorageSettings.SQL_PASSWORD] = SecureStringUtilities.ConvertToUnsecureString(_sqlPassword);
            }
        }

        #region PROPERTIES

        /// <summary>
        /// True only for a non-empty server name; unlike databaseServer, this does not check DB
        /// mode.
        /// </summary>
        public bool hasDatabaseServer
        {
            get
            {
                return !string.IsNullOrEmpty(this._server);
            }
        }

        public bool hasDatabaseName
        {
            get
            {
                return !string.IsNullOrEmpty(this._database);
            }
        }

        /// <summary>
        /// Uses the SecureString length, so an empty key counts as no certificate.
        /// </summary>
        public bool hasCertificate
        {
            get
            {
                return this._certificate.Length > 0;
            }
        }

        public bool hasSQLUser
        {
            get
            {
                return this._sqlUser.Length > 0;
            }
        }

        public bool hasSQLPassword
        {
            get
            {
                return this._sqlPassword.Length > 0;
            }
        }

        /// <summary>
        /// Outside DB mode the getter returns an empty string and the setter does nothing.
        /// </summary>
        public string databaseServer
        {
            get
            {
                if (!this._dbmode)
                {
                    return "";
                }
                
                return this._server;
            }
            set
            {
                if (!_dbmode)
                {
                    return;
                }

                // A change is judged on the trimmed value: if _server is "srv", setting " srv "
                // leaves _changed as it was and stores "srv".
                _changed |= !string.Equals(_server, value.Trim());
                _server = value.Trim();
            }
        }

        public string databaseName
        {
            get
            {
                if (!this._dbmode)
                {
                    return "";
                }

                return this._database;
            }
            set
            {
                if (!_dbmode)
                {
                    return;
                }

                _changed |= !string.Equals(_database, value.Trim());
                _database = value.Trim();
            }
        }

        public bool windowsAuthentication
        {
            get
            {
                return this._windowsAuthentication;
            }
            set
            {
                if (!_dbmode)
                {
                    return;
                }

                // _changed is only ever OR-ed, so once an edit sets it, editing back to the
                // original value does not clear it.
                _changed |= !_windowsAuthentication.Equals(value);
                _windowsAuthentication = value;
            }
        }

        public SecureString sqlUser
        {
            get
            {
                return this._sqlUser;
            }
            set
            {
                if (!_dbmode)
                {
                    return;
                }

                // The new value is compared by content before the old instance is disposed. The
                // class then keeps the caller's instance, and that instance is the one disposed on
                // the next set.
                _changed |= !SecureStringUtilities.IsEqualTo(_sqlUser, value);

                _sqlUser.Dispose();
                _sqlUser = value;
            }
        }

        public SecureString sqlPassword
        {
            get
            {
                return this._sqlPassword;
            }
            set
            {
                if (!_dbmode)
                {
                    return;
                }

                _changed |= !SecureStringUtilities.IsEqualTo(_sqlPassword, value);

                _sqlPassword.Dispose();
                _sqlPassword = value;
            }
        }

        /// <summary>
        /// Unlike the other setters, this one works in any mode and marks a change even when the
        /// new value equals the old one.
        /// </summary>
        public SecureString certificate
        {
            get
            {
                return this._certificate;
            }
            set
            {
                this._changed = true;
                if (this._certificate != null)
                {
                    this._certificate.Dispose();
                }
                this._certificate = value;
            }
        }

        /// <summary>
        /// Reports whether any setter has registered a change since construction; nothing resets
        /// it.
        /// </summary>
        public bool Changed
        {
            get
            {
                return this._changed;
            }
        }

        #endregion

        #region MEMBER VARIABLES

        bool _windowsAuthentication;
        bool _changed;
        /// <summary>
        /// Fixed by Init; it decides which fields Init loads, which setters take effect and what
        /// UpdateParamsForSetCommand writes.
        /// </summary>
        bool _dbmode;
        string _server;
        string _database;
        /// <summary>
        /// Starting as empty SecureStrings gives the Length checks and the Dispose calls in the
        /// setters an instance before Init runs, or when the response lacks the value.
        /// </summary>
        SecureString _sqlUser = new SecureString();
        SecureString _sqlPassword = new SecureString();
        SecureString _certificate = new SecureString();

        #endregion
    }
}
