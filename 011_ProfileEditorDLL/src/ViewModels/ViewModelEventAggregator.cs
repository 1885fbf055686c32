/*
 * Static hub that lets view models signal each other without holding references. Each event has a
 * matching method that raises it only when something has subscribed. Because the events are
 * static, handlers and the objects they capture stay registered for the life of the process unless
 * removed.
 */
using System;

namespace ProfileEditorDLL.ViewModels
{
    public static class ViewModelEventAggregator
    {
        public static event Action<Guid> OnDblClickNewProfile;
        public static void DblClickNewProfile(Guid pSolution)
        {
            if (OnDblClickNewProfile != null)
            {
                OnDblClickNewProfile(pSolution);
            }
        }

        public static event Action<string> OnDblClickRecentProfile;
        public static void DblClickRecentProfile(string profile)
        {
            if (OnDblClickRecentProfile != null)
            {
                OnDblClickRecentProfile(profile);
            }
        }

        public static event Action<bool, string> OnShowModal;
        /// <summary>
        /// ShowModal(false, "") hides the overlay. MainViewModel's handler ignores the message when
        /// show is false.
        /// </summary>
        public static void ShowModal(bool show, string message)
        {
            if (OnShowModal != null)
            {
                OnShowModal(show, message);
            }
        }

        public static event Action OnRefreshList;
        public static void RefreshList()
        {
            if (OnRefreshList != null)
            {
                OnRefreshList();
            }
        }
    }
}
