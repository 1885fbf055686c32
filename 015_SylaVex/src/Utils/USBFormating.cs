using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace SylaVex.Utils
{
    public static class USBFormating
    {
        /// <summary>
        /// Flags can be combined, e.g. Fragmented together with NotAtLBA0.
        /// </summary>
        public enum BinFileStatus
    {
        OK                      = 0,
        NotFound                = 1 << 0,
        Fragmented              = 1 << 1,
        NotAtLBA0               = 1 << 2,
		UnknownProblem          = 1 << 3
    }

        public static BinFileStatus ValidateBin(string path, bool isFAT32)
        {
            BinFileStatus status = BinFileStatus.OK;
            try
            {
                int chunks = 1;
                FileInfo binFile = new FileInfo(path);
                // A missing file is reported as NotFound through the catch below, not as
                // UnknownProblem.
                if (!binFile.Exists)
                    throw new FileNotFoundException();

                int LBA0 = DefragUtils.GetClusterUsageInfo(path, ref chunks);

                // A FAT32 volume must hold the file starting at cluster 1, and a FAT volume at
                // cluster 0.
                if (isFAT32 ? (LBA0 != 1) : (LBA0 != 0))
                    status |= BinFileStatus.NotAtLBA0;

                if (chunks != 1)
                    status |= BinFileStatus.Fragmented;
            }
            catch (FileNotFoundException)
            {
                status |= BinFileStatus.NotFound;
            }
            catch (Exception)
            {
                status |= BinFileStatus.UnknownProblem;
            }
            
            return status;
        }

        public static bool formatDrive(BackgroundWorker worker, string drive, DriveInfo drv, bool isFAT32)
        {
            worker.ReportProgress(new Nullable<int>(10).Value);
            // Strips backslashes, so "E:\\" becomes "E:", which the check below needs.
            drive = Regex.Replace(drive, "\\\\", "");
            if (drive == null || !Regex.IsMatch(drive, "^[A-Za-z]:$"))
            {
                return false;
            }
            string format = isFAT32 ? "FAT32" : "FAT";
            // The timed sleeps and the IsReady polling report progress; the format process is
            // awaited and its exit code checked afterwards.
            Process formatProcess = Process.Start(new ProcessStartInfo("FORMAT.com", drive + " /fs:" + format + " /y /q") { CreateNoWindow = true, UseShellExecute = false });
            Thread.Sleep(1000);
            worker.ReportProgress(25);
            Thread.Sleep(1000);
            worker.ReportProgress(45);
            Thread.Sleep(1000);
            worker.ReportProgress(65);
            // Polls for up to about ten seconds, advancing progress by 2 each time, until the
            // drive reports ready.
            for (int i = 65; i < 85; i += 2)
            {
                if (drv.IsReady)
                {
                    break;
                }
                Thread.Sleep(1000);
                worker.ReportProgress(i);
            }
            formatProcess.WaitForExit();
            // A format that exits with an error, or a drive that is still not ready, counts as a failed format.
            if (formatProcess.ExitCode != 0 || !drv.IsReady)
            {
                return false;
            }
            return true;
        }
        public delegate void ProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);
    }
}
