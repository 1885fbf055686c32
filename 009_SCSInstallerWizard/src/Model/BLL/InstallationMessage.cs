/*
 * Event argument types and delegate signatures that InstallationManager uses to pass installer
 * callbacks to the UI. Message arguments carry a ManualResetEvent and a writable ReturnCode, so
 * the raising thread can wait for the subscriber's answer. Progress, action-set and action
 * arguments are read-only and get no reply.
 */
using System;
using System.Threading;

namespace SCSInstallerWizard.Model.BLL
{
    public enum MESSAGETYPE
    {
        FATALEXIT = 0,
        ERROR,
        WARNING,
        USER,
        INFO,
        OUTOFDISKSPACE,
        FILEINUSE,
    }

    public class InstallationMessageEventArgs : EventArgs
    {
        public InstallationMessageEventArgs(MESSAGETYPE _messageType, UInt32 _uiFlags, string _message)
        {
            this.MessageType = _messageType;
            this.Message = _message;
            this.UIFlags = _uiFlags;

            this.ReturnCode = 0;
            // Starts unsignalled; the sender waits on it until the subscriber calls Set.
            this.Mre = new ManualResetEvent(false);
        }

        public MESSAGETYPE MessageType { get; private set; }
        public UInt32 UIFlags { get; private set; }
        public String Message { get; private set; }
        public ManualResetEvent Mre { get; private set; }
        /// <summary>
        /// Starts at 0. The subscriber must set it before signalling Mre, because the sender reads
        /// it as soon as the wait ends.
        /// </summary>
        public int ReturnCode { get; set; }
    }


    public class InstallationProgressEventArgs : EventArgs
    {
        public InstallationProgressEventArgs(int _maxTicks, int _tick)
        {
            this.MaxTicks = _maxTicks;
            this.CurrentTick = _tick;
        }

        public int MaxTicks { get; private set; }
        /// <summary>
        /// Negative when the installer reports progress running backward.
        /// </summary>
        public int CurrentTick { get; private set; }
    }

    public class InstallationActionSetEventArgs : EventArgs
    {
        public InstallationActionSetEventArgs(int _step)
        {
            this.CurrentStep = _step;
        }

        /// <summary>
        /// Negative when progress runs backward.
        /// </summary>
        public int CurrentStep { get; private set; }
    }

    public class InstallationActionEventArgs : EventArgs
    {
        public InstallationActionEventArgs(string _message)
        {
            this.Message = _message;
        }

        public string Message { get; private set; }
    }

    public delegate void InstallationMessageEventHandler(InstallationMessageEventArgs e);
    public delegate void InstallationProgressEventHandler(InstallationProgressEventArgs e);
    public delegate void InstallationActionSetEventHandler(InstallationActionSetEventArgs e);
    public delegate void InstallationActionEventHandler(InstallationActionEventArgs e);
}
