/*
 * Backs the wizard step where the user picks a database server, a database name and an
 * authentication mode. Every choice is written straight to the Service feature's settings object,
 * not kept in fields of this class. Outside upgrade flow, InitilizeInfo fills the server list once
 * on a background thread, and the Reload command refills it when asked. ValidateInfo checks the
 * inputs on the calling thread, then tests the connection on a worker thread. For certain database
 * error numbers, which differ by flow, it opens a separate modal wizard that creates or upgrades
 * the database, and it reports the result through OnPostActionDone from that worker thread.
 */
using CLIParser;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.BLL;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;
using SCSInstallerWizard.ViewModel.Flow_Logic;
using RalleNix.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Intel.SCSUICommons.Commands;

namespace SCSInstallerWizard.ViewModel
{
    public class DatabaseSettingsViewModel : StepViewModel
    {
        #region Private Members
        private readonly DBToolAccessor _dbAccess;
        /// <summary>
        /// Set once the first background server load has started, so revisiting this step keeps the
        /// loaded list and the user's selection instead of loading again.
        /// </summary>
        private bool _hasBeenInitialized = false;

        #endregion

        #region Public Properties providing data to view for binding

        public string DatabaseAutenthicationDescription
        {
            get
            {
                // In upgrade flow a different description is shown, in line with EnableSQLAuth,
                // which is always false in that flow.
                return nonUpgradeFlow ? Properties.Resources.DatabaseAutenthicationDescription : Properties.Resources.DatabaseAutenthicationDescriptionUpgradeFlow;
            }
        }

        public string DBSettingsDescription
        {
            get
            {
                return Program.Cmd != InstallerFlow.Upgrade ? Properties.Resources.DatabaseSettingsDescription : Properties.Resources.This_is_the_database_to_which_this_RCS_is_connected_;
            }
        }
        /// <summary>
        /// Assigned a new collection on the UI thread during the first initialization outside
        /// upgrade flow, and only cleared and refilled by Reload after that; this class does not
        /// assign it in upgrade flow.
        /// </summary>
        public ObservableCollection<string> SQLServers {
            get; set; }
        /// <summary>
        /// Reads and writes go straight to the Service feature, so the value lives on that shared
        /// object, not in this view model.
        /// </summary>
        public string SQLServer
        {
            get { return serviceFeature.SQLServer; }
            set { serviceFeature.SQLServer = value; }
        }


        /// <summary>
        /// True for every flow except Upgrade; it decides both whether SQL login is editable and
        /// which database error numbers in ValidateInfo lead to the creation or upgrade dialog.
        /// </summary>
        public bool nonUpgradeFlow { get { return !(Program.Cmd == InstallerFlow.Upgrade); } }
        /// <summary>
        /// Looked up by the "Service" key on each access; the cast requires that entry to be a
        /// ServiceFeature.
        /// </summary>
        ServiceFeature serviceFeature { get { return (ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]; } }
        public string LocalUserNameString
        {
            get
            {
                // LogonUserName is read again on every get; InitilizeInfo raises a change for this
                // property so the text is refreshed each time the step is shown.
                string user = ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).LogonUserName;
                return string.Format(Properties.Resources.WindowsAuthenticationUsingAccount, user);
            }
        }
        public string DatabaseName
        {
            get { return serviceFeature.DBName; }
            set { serviceFeature.DBName = value; }
        }
        public bool WinAuth
        {
            get { return serviceFeature.WinAuth; }
            set
            {
                serviceFeature.WinAuth = value;

                // EnableSQLAuth is computed from WinAuth, so both are announced together to keep
                // the enabled state of the SQL login fields in step with the selection.
                OnPropertyChanged("WinAuth", "EnableSQLAuth");
            }
        }
        public bool EnableSQLAuth
        {
            // Editable only when Windows authentication is off and the flow is not Upgrade; e.g.
            // WinAuth false in Upgrade flow still gives false.
            get { return !WinAuth && nonUpgradeFlow; }
        }

        public string SQLUsername
        {
            get
            {
                return serviceFeature.SQLUsername;
            }
            set
            {
                serviceFeature.SQLUsername = value;
            }
        }
        /// <summary>
        /// Holds the password read from the view's password box in ValidateInfo, long enough to
        /// check it and copy it to the feature.
        /// </summary>
        protected string SQLUserPassword { get; set; }

        #endregion

        #region c'tor / InitilizeInfo
        /// <summary>
        /// ExecutionDone starts false and becomes true only when InitilizeInfo returns without a
        /// load or its background load completes.
        /// </summary>
        public DatabaseSettingsViewModel()
            : base(Properties.Resources.DatabaseSettingsTitle)
        {
            Logger.Log("DatabaseSettingsViewModel start");
            _dbAccess = new DBToolAccessor();
            StepUserControl = new DatabaseSettings() { DataContext = this };
            ExecutionDone = false;
            Logger.Log("DatabaseSettingsViewModel end");
        }

        public override string NextButtonText
        {
            get { return Properties.Resources.ButtonNext; }
        }

        //get list of sql servers
        public override bool InitilizeInfo(out string err)
        {
            // A name already entered is kept when the step is revisited; only a null or empty name
            // gets the default.
            DatabaseName = string.IsNullOrEmpty(DatabaseName) ? "IntelSCS" : DatabaseName;

            // Server discovery runs only on the first visit outside upgrade flow; any other call
            // marks the step done at once and keeps the existing list.
            if ((Program.Cmd != InstallerFlow.Upgrade) && (_hasBeenInitialized == false))
            {
                ShowModal(true, "Loading SQL Servers...");

                // The collection is created on the UI thread before the servers are loaded in the background.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    SQLServers = new ObservableCollection<string>();
                }));
                // Discovery runs on a plain thread while the modal overlay shows, and its results
                // are added to the bound collection back on the UI thread through the dispatcher.
                Thread thread = new Thread(() =>
                {
                    var tmpServers = DatabaseOperationsManager.GetSQLServers();

                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        tmpServers.ForEach((x) => { SQLServers.Add(x); });
                        // The "(local)" entry is moved to the front, and a default is picked, only
                        // when more than one server is found; with one server or none, SQLServer
                        // is left as it was. E.g. ["SRV1", "(local)"] becomes ["(local)", "SRV1"],
                        // and an empty SQLServer becomes "(local)".
                        if (SQLServers.Count > 1)
                        {
                            string localServer = tmpServers.Find((x) => { return x == "(local)"; });
                            if (!string.IsNullOrEmpty(localServer))
                            {
                                SQLServers.Remove(localServer);
                                SQLServers.Insert(0, localServer);
                            }
                            SQLServer = string.IsNullOrEmpty(SQLServer) ? SQLServers[0] : SQLServer;  //leave current selection if already loaded something
                        }

                        ShowModal(false, "");
                        ExecutionDone = true;
                        // These notifications are raised here, after the fill, because the ones at
                        // the end of InitilizeInfo fire before this thread has finished.
                        OnPropertyChanged("ExecutionDone", "SQLServers", "SQLServer");
                        OnPropertyChanged("LocalUserNameString");
                    }));
                });
                thread.Start();
                // Set right after the thread starts, not when it finishes, so a second call on the
                // UI thread does not start another load.
                _hasBeenInitialized = true;
            }
            else
            {
                ExecutionDone = true;
            }

            OnPropertyChanged("LocalUserNameString", "DBSettingsDescription", "DatabaseName", "WinAuth");
            err = "";
            // err is always empty here, so this method always reports success.
            return err == "";
        }
        #endregion

        #region Command execution
        public override void ValidateInfo(object param)
        {

            // A null, empty or whitespace-only server name stops validation before any credentials
            // are copied to the feature.
            if (SQLServer == null || SQLServer.Trim() == "")
            {
                OnPostActionDone(false, CLIParser.Properties.Resources.Missing_SQL_Server_name);
                return;
            }
            //validate
            if (WinAuth)
            {
                // With Windows authentication the service's logon account name and password become
                // the database credentials used by the connection test.
                serviceFeature.SQLUsername = serviceFeature.LogonUserName;
                serviceFeature.SQLPassword = serviceFeature.LogonUserPassword;
            }
            else
            {
                // param must be a ContentControl whose Content is this step's DatabaseSettings
                // view, or this line throws.
                DatabaseSettings dbControl = (param as ContentControl).Content as DatabaseSettings;
                SQLUserPassword = dbControl.SqlPass.Password;

                if (string.IsNullOrEmpty(SQLUsername) || SQLUsername.Trim() == "")
                {
                    OnPostActionDone(false, Properties.Resources.SQLServerLoginIsMissing);
                    return;
                }
                if (string.IsNullOrEmpty(SQLUserPassword) || SQLUserPassword.Trim() == "")
                {
                    OnPostActionDone(false, Properties.Resources.SQLServerPassIsMissing);
                    return;
                }

                // The password reaches the feature only after both checks pass; the user name
                // already went there through the SQLUsername setter.
                serviceFeature.SQLUsername = SQLUsername;
                serviceFeature.SQLPassword = SQLUserPassword;
            }
            // The connection test, and any creation or upgrade it leads to, run on this worker
            // thread; only the overlays and the dialog are dispatched to the UI thread.
            Thread thread = new Thread((p) =>
                {
                    bool done = true;
                    string err = string.Empty;

                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => ShowModal(true, Properties.Resources.DatabaseSettingsTestingConnection)));
                    DBToolAccessor _dbAccess = new DBToolAccessor();
                    try
                    {
                        // If no exception is thrown, done stays true and err stays empty, so the
                        // step passes.
                        _dbAccess.CheckDBConnection(SQLServer, DatabaseName, serviceFeature.SQLUsername, serviceFeature.SQLPassword, WinAuth);
                    }
                    catch (DatabaseToolException e)
                    {
                        // In install flow a missing SCS DB (205) is expected and the DB is created.
                        // In upgrade flow the listed errors mean the existing DB has to be upgraded.
                        if ( ((e.ErrorNumber == 205) && (nonUpgradeFlow)) ||  // exception expected due to the fact that the application is new and accordingly there is no SCS DB.
                            ((e.ErrorNumber == 480 || e.ErrorNumber == 481 || e.ErrorNumber == 482 || e.ErrorNumber == 490 || e.ErrorNumber == 491 || e.ErrorNumber == 500 || e.ErrorNumber == 510 || e.ErrorNumber == 511 || e.ErrorNumber == 512 || e.ErrorNumber == 520 || e.ErrorNumber == 521) && (!nonUpgradeFlow)))
                        {
                            // run db creation / upgrade
                            // might take  a while...
                            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                // The testing overlay is closed before the creation or upgrade
                                // overlay opens. Dispatcher.Invoke waits for ShowDialog, so the
                                // worker thread blocks until the separate wizard window is closed.
                                ShowModal(false, "");
                                ShowModal(true, nonUpgradeFlow ? "Creating SCS database..." : "Upgrading SCS database...");
                                // A separate wizard window whose steps come from
                                // DBCStepsGenerator, owned by the main window so it stays in front
                                // of it.
                                var dbMgrMainView = new Intel.SCS.WizardUX.View.MainWindow(new DBCStepsGenerator(), new Intel.SCS.WizardUX.View.MainWindow.MainWindowSettings() { Height = 400, Width = 580 });
                                dbMgrMainView.Start();
                                dbMgrMainView.Owner = Application.Current.MainWindow;
                                dbMgrMainView.ShowDialog();
                            }));

                            // DBAltered is read after the dialog has closed; if it is still false,
                            // the step fails with an empty error text.
                            if (!serviceFeature.DBAltered)
                            {
                                // creation was not completed. Need to return back to UI
                                done = false;
                            }
                        }
                        else
                        {
                            // Any other error number, or an expected number in the other flow,
                            // fails the step with the exception message.
                            done = false;
                            err = e.Message;

                            // A database name ending in a backslash replaces the message with a
                            // specific one, whatever the error number was.
                            if (DatabaseName.EndsWith("\\"))
                                err = "Error: DB Name cannot end with '\\'";
                        }
                    }
                    // The overlay is closed on every path before the result is reported.
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => ShowModal(false, "")));

                    OnPostActionDone(done, err);
                });
            thread.Start(param);
        }
        #endregion

        /// <summary>
        /// A new RelayCommand is built on each get.
        /// </summary>
        public ICommand Reload
        {
            get
            {
                // Unlike the first load, this runs on every click (the view enables it outside
                // upgrade flow only) and clears the list before refilling it. Only ExecutionDone and
                // SQLServers are announced, so a server preselected here is not pushed to the view by
                // this call.
                return new RelayCommand(o =>
                {
                    ShowModal(true, "Loading SQL Servers...");

                    Thread thread = new Thread(() =>
                    {
                        var tmpServers = DatabaseOperationsManager.GetSQLServers();

                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            // Clearing first keeps a refill from duplicating entries; this relies
                            // on SQLServers having been created by the first load in
                            // InitilizeInfo.
                            SQLServers.Clear();

                            tmpServers.ForEach((x) => { SQLServers.Add(x); });
                            if (SQLServers.Count > 1)
                            {
                                string localServer = tmpServers.Find((x) => { return x == "(local)"; });
                                if (!string.IsNullOrEmpty(localServer))
                                {
                                    SQLServers.Remove(localServer);
                                    SQLServers.Insert(0, localServer);
                                }
                                SQLServer = string.IsNullOrEmpty(SQLServer) ? SQLServers[0] : SQLServer;  //leave current selection if already loaded something
                            }

                            ShowModal(false, "");
                            ExecutionDone = true;
                            OnPropertyChanged("ExecutionDone", "SQLServers");
                        }));
                    });
                    thread.Start();
                });
            }
        }
    }
}
