/*
 * Reads, creates, updates, starts, aborts and deletes scheduled job records and their per-system
 * job items through the WMI helper members imported from WMIManager, converting between WMI
 * property bags and the Job and JobItem objects. Loading jobs enumerates the job class and, for
 * each instance, makes one more ViewState method call to fill in its per-system counters. Create
 * and update both funnel into PutJob, which writes every job property and then stores the
 * instance; update first recomputes the next start time for recurring jobs. Methods that change
 * stored data first run CheckConnectionAndCount and stop when it reports a negative count. Each
 * public method reports success as a bool, puts error text in its out string, and passes
 * exceptions to HandleExcpetion instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using SylaVex.Common.WMIConstants;
using static SylaVex.Controls.WMIManager;
using SylaVex.DatabaseObjects;
using ScsStrings.Properties;
using System.ComponentModel;
using System.Linq;

namespace SylaVex.Model
{
    class JobsTableModel
    {
        /// <summary>
        /// Fills the caller's list with one Job per stored instance, including state counters from
        /// ViewState. Properties are unboxed with exact casts, so a property holding null or a
        /// different type throws and is turned into a false return by the catch block.
        /// </summary>
        public static bool GetAllJobs(ref BindingList<Job> jobs, out string error)
        {
            error = string.Empty;
            try
            {
                int count;
                ManagementObjectCollection jobEnumeration = SystemsMe.GetEnumeration(
                    WMISCSClassesConstants.JOB_MOF_OBJ, out count, null, null, 8, out error);
                // Cleared before the null check, so a failed enumeration leaves the caller with an
                // empty list; an exception partway through the loop leaves the jobs already added.
                jobs.Clear();
                if (jobEnumeration == null)
                {
                    return false;
                }

                foreach (ManagementObject iter in jobEnumeration)
                {
                    var job = new Job
                        {
                            WMIID = (string) iter[WMIJobConstants.INSTANCE_ID],
                            Name = (string) iter[WMIJobConstants.NAME],
                            SQLQuery = (string) iter[WMIJobConstants.QUERY],
                            FilterName = (string) iter[WMIJobConstants.FILTER_NAME],
                            Description = (string) iter[WMIJobConstants.DESCRIPTION],
                            type = (Job.StartType) (uint) iter[WMIJobConstants.START_TYPE]
                        };

                    // Start time and recurrence exist only for automatic jobs; a missing start
                    // time falls back to the current local time, while a stored one is parsed and
                    // converted to local time.
                    if (job.type == Job.StartType.AUTOMATIC)
                    {
                        string start = (string) iter[WMIJobConstants.START_TIME];
                        job.startTime = start == null
                                            ? DateTime.Now
                                            : WMIConstants.GetDateTime(start, true).ToLocalTime();
                        job.recurrent = (bool) iter[WMIJobConstants.IS_RECURRENT];
                        if (job.recurrent)
                        {
                            job.recurrence = (uint) iter[WMIJobConstants.RECURENCE_INTERVAL];
                        }
                    }

                    job.op = (Job.Operation) (uint) iter[WMIJobConstants.OP];
                    // Operation parameters are kept as one XML string that the Job object parses
                    // itself.
                    job.SetXMLParams((string)iter[WMIJobConstants.PARAMS]);

                    job.state = (Job.State) (uint) iter[WMIJobConstants.STATE];
                    // The result of ViewState is ignored, so the job is added even when its
                    // counters could not be read; error is reassigned on every pass and ends up
                    // holding what the last ViewState call set.
                    ViewState(ref job, out error);

                    jobs.Add(job);
                }
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref error, out connectionFailed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as any active job (in progress, waiting or loading) has a profile
        /// name equal to the Name of any given profile; an empty list, a failed enumeration or any
        /// exception all give false.
        /// </summary>
        public static bool isProfileInUse(List<WMIProfile> profiles)
        {
            try
            {
                int count;
                string error;
                ManagementObjectCollection jobEnumeration = SystemsMe.GetEnumeration(
                    WMISCSClassesConstants.JOB_MOF_OBJ, out count, null, null, 8, out error);
                if (jobEnumeration == null)
                {
                    return false;
                }
                foreach (ManagementObject iter in jobEnumeration)
                {
                    if ((uint)iter[WMIJobConstants.STATE] == (uint)Job.State.INPROGRESS ||
                   (uint)iter[WMIJobConstants.STATE] == (uint)Job.State.WAITING ||
                   (uint)iter[WMIJobConstants.STATE] == (uint)Job.State.LOADING)
                    {
                        // A throwaway Job is used only to parse the XML parameters and read the
                        // profile name.
                        Job job = new Job();
                        job.SetXMLParams((string)iter[WMIJobConstants.PARAMS]);
                        if (profiles.Any(p => job.parameters.profileName == p.Name))
                            return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs a job enumeration purely for its count and discards the collection; callers treat a
        /// negative count as a failed connection and return with the error text set here.
        /// </summary>
        private static int CheckConnectionAndCount(out string error)
        {
            int count;
            SystemsMe.GetEnumeration(WMISCSClassesConstants.JOB_MOF_OBJ, out count, null, null, 10, out error);
            return count;
        }

        public static bool CreateJob(Job job, out string error)
        {
            error = string.Empty;
            try
            {
                if (CheckConnectionAndCount(out error) < 0)
                {
                    return false;
                }
                // The object built here is replaced on the next line by a fresh instance of the
                // job class.
                var job1 = new ManagementObject();
                job1 = SystemsMe.GetObjectClass(WMISCSClassesConstants.JOB_MOF_OBJ).CreateInstance();
                if (!PutJob(job, job1, true, out error))
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                EditorMeForStatus.HandleExcpetion(exc, ref error, out connectionFailed);
                return false;
            }

            return true;
        }

        public static bool UpdateJob(Job job, out string error)
        {
            error = string.Empty;
            try
            {
                if (CheckConnectionAndCount(out error) < 0)
                {
                    return false;
                }
                // Looks the stored instance up by the job's WMIID so PutJob overwrites it instead
                // of adding a new one.
                ManagementObject WMIJob = SystemsMe.GetObject(WMISCSClassesConstants.JOB_MOF_OBJ, job.WMIID, out error);
                if (WMIJob == null)
                {
                    return false;
                }

                // For a recurring automatic job the next start is the previous run time plus the
                // interval in days; for example a recurrence of 7 schedules the job seven days
                // after its last run. Without a stored previous time the caller's startTime is
                // kept.
                if (job.type == Job.StartType.AUTOMATIC &&
                    job.recurrent)
                {
                    string start = (string)WMIJob[WMIJobConstants.PREV_TIME];
                    if (!string.IsNullOrEmpty(start))
                    {
                        job.startTime = WMIConstants.GetDateTime(start, true).AddDays(job.recurrence);
                    }
                }

                if (!PutJob(job, WMIJob, false, out error))
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref error, out connectionFailed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies every job field onto the WMI object and stores it with SystemsMe.Put, passing
        /// isNew through. New instances get uint.MaxValue as an invariant-culture string
        /// ("4294967295") for their instance id, while updates keep job.WMIID.
        /// </summary>
        private static bool PutJob(Job job, ManagementObject WMIJob, bool isNew, out string error)
        {
            error = string.Empty;
            try
            {
                WMIJob[WMIJobConstants.INSTANCE_ID] = isNew ? uint.MaxValue.ToString(CultureInfo.InvariantCulture) : job.WMIID;
                WMIJob[WMIJobConstants.NAME] = job.Name;
                WMIJob[WMIJobConstants.FILTER_NAME] = job.FilterName;
                WMIJob[WMIJobConstants.DESCRIPTION] = job.Description;
                WMIJob[WMIJobConstants.START_TYPE] = job.type;
                // Fields that only apply to automatic jobs are cleared otherwise: a manual job
                // with recurrent set and recurrence 3 is written with no start time, IS_RECURRENT
                // false and interval 0.
                WMIJob[WMIJobConstants.START_TIME] = job.type == Job.StartType.AUTOMATIC
                                                         ? WMIConstants.GetWMIDateTime(job.startTime.ToUniversalTime(), true)
                                                         : null;
                WMIJob[WMIJobConstants.IS_RECURRENT] = job.type == Job.StartType.AUTOMATIC && job.recurrent;
                WMIJob[WMIJobConstants.RECURENCE_INTERVAL] = (uint)(job.type == Job.StartType.AUTOMATIC && job.recurrent ? job.recurrence : 0);
                WMIJob[WMIJobConstants.QUERY] = job.SQLQuery;
                WMIJob[WMIJobConstants.OP] = job.op;
                WMIJob[WMIJobConstants.PARAMS] = job.GetXMLParams();
                WMIJob[WMIJobConstants.STATE] = job.state;
                if (!SystemsMe.Put(WMIJob, isNew, out error))
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref error, out connectionFailed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the job items matching the given WMI filter into the caller's list, which is
        /// emptied first, including when the enumeration returns null.
        /// </summary>
        public static bool GetJobItems(ref List<JobItem> JobItems, string SQLFilter, out string error)
        {
            error = string.Empty;
            try
            {
                int count;
                ManagementObjectCollection jobItemEnumeration = SystemsMe.GetEnumeration(
                    WMISCSClassesConstants.JOB_ITEM_MOF_OBJ, out count, SQLFilter, null, 30, out error);
                JobItems.Clear();
                if (jobItemEnumeration == null)
                {
                    return false;
                }

                foreach (ManagementObject iter in jobItemEnumeration)
                {
                    var ji = new JobItem
                        {
                            JobID = (string) iter[WMIJobConstants.JobItem.JOB_ID],
                            UUID = (string) iter[WMIJobConstants.JobItem.UUID],
                            state = (JobItem.State) (uint) iter[WMIJobConstants.JobItem.STATE],
                            FQDN = (string) iter[WMIJobConstants.JobItem.FQDN],
                            WMIID = (string) iter[WMIJobConstants.JobItem.ITEM_ID],
                        };
                     
                    JobItems.Add(ji);
                }
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref error, out connectionFailed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the job class's START method to run the job identified by WMIID; success means only
        /// that the call returned output parameters, which are not inspected. No connection check
        /// runs first.
        /// </summary>
        public static bool StartJob(Job job, out string error)
        {
            error = string.Empty;
            try
            {
                ManagementBaseObject inParams = SystemsMe.GetInParams(WMIClasses.JOB, WMIJobConstants.JobFuncs.START);
                if (inParams == null)
                {
                    return false;
                }
                inParams[WMIJobConstants.JobFuncs.Start.JOB_ID] = job.WMIID;

                return
                    SystemsMe.InvokeMethod(WMIClasses.JOB, WMIJobConstants.JobFuncs.START, inParams, 8,
                                           out error) != null;
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref error, out connectionFailed);
                return false;
            }

        }

        /// <summary>
        /// Deletes one job item found by its two keys, JobID and UUID, which are combined into an
        /// object path suffix such as .JobID='5',UUID='abc'. When no object matches, the message is
        /// set to a localized not-found text and false is returned.
        /// </summary>
        public static bool DeleteJobItem(JobItem jobItem, out string message)
        {
            message = string.Empty;
            try
            {
                if (CheckConnectionAndCount(out message) < 0)
                {
                    return false;
                }
                
                var item = ".JobID='" + jobItem.JobID + "',UUID='" + jobItem.UUID + "'";
                ManagementObject WMIJobItem = SystemsMe.GetObjectByQuery
                    (WMISCSClassesConstants.JOB_ITEM_MOF_OBJ, item);
                if (WMIJobItem != null)
                    WMIJobItem.Delete();
                else
                {
                    message = Localised.Item_was_not_found_;
                    return false;
                }
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref message, out connectionFailed);
                return false;
            }

            return true;
        }

        public static bool DeleteJob(Job job, out string message)
        {
            message = string.Empty;
            try
            {
                if (CheckConnectionAndCount(out message) < 0)
                {
                    return false;
                }
                // A null lookup replaces whatever message GetObject set with a localized
                // delete-failed text.
                ManagementObject WMIJob = SystemsMe.GetObject(WMISCSClassesConstants.JOB_MOF_OBJ, job.WMIID, out message);
                if (WMIJob != null)
                    WMIJob.Delete();
                else
                {
                    message = Localised.Failed_to_delete_job_from_the_database;
                    return false;
                }
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref message, out connectionFailed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors StartJob but calls the ABORT method; the job's local fields are left unchanged.
        /// </summary>
        public static bool Abort(Job job, out string error)
        {
            error = string.Empty;
            try
            {
                ManagementBaseObject inParams = SystemsMe.GetInParams(WMIClasses.JOB, WMIJobConstants.JobFuncs.ABORT);
                if (inParams == null)
                {
                    return false;
                }
                inParams[WMIJobConstants.JobFuncs.Abort.JOB_ID] = job.WMIID;

                return
                    SystemsMe.InvokeMethod(WMIClasses.JOB, WMIJobConstants.JobFuncs.ABORT, inParams, 8,
                                           out error) != null;
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref error, out connectionFailed);
                return false;
            }
        }


        /// <summary>
        /// Calls the VIEW_STATE method for the job and copies the seven per-system counters it
        /// returns onto the job; on a null result the job's counters are left untouched and false
        /// is returned.
        /// </summary>
        public static bool ViewState(ref Job job, out string error)
        {
            error = string.Empty;
            try
            {
                ManagementBaseObject inParams = SystemsMe.GetInParams(WMIClasses.JOB,
                                                                      WMIJobConstants.JobFuncs.VIEW_STATE);
                inParams[WMIJobConstants.JobFuncs.GetState.JOB_ID] = job.WMIID;

                if (inParams == null)
                {
                    return false;
                }

                ManagementBaseObject outParams = SystemsMe.InvokeMethod(WMIClasses.JOB,
                                                                        WMIJobConstants.JobFuncs.VIEW_STATE, inParams,
                                                                        20,
                                                                        out error);
                if (outParams == null)
                {
                    return false;
                }

                job.AllSystemsCount = (uint)outParams[WMIJobConstants.JobFuncs.GetState.ALL_SYSTEMS];
                job.SuccessCount = (uint)outParams[WMIJobConstants.JobFuncs.GetState.SUCC_SYSTEMS];
                job.FailCount = (uint)outParams[WMIJobConstants.JobFuncs.GetState.FAIL_SYSTEMS];
                job.InRetryCount = (uint) outParams[WMIJobConstants.JobFuncs.GetState.IN_RETRY_SYSTEMS];
                job.InProgressCount = (uint) outParams[WMIJobConstants.JobFuncs.GetState.IN_PROGRESS_SYSTEMS];
                job.AbortCount = (uint) outParams[WMIJobConstants.JobFuncs.GetState.ABORTED_SYSTEMS];
                job.SuccessWarningCount = (uint)outParams[WMIJobConstants.JobFuncs.GetState.SUCC_WARN_SYSTEMS];

            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref error, out connectionFailed);
                return false;
            }

            return true;
        }
    }
}
