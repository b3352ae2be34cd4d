/*
 * Tracks whether an object in a parent–child tree still needs uploading or holds an error, and
 * reports each change to the root of its tree. Each node may point to a Parent. When
 * IsSavedToServer or LastMobileAppError changes, GetTopParent walks up to the root and calls a
 * virtual hook on it. Both hooks do nothing here, so a derived root class decides what to do with
 * them.
 */
using System;
using Ixrolia.Xamarin.Models;
using Newtonsoft.Json;
using SQLite;

namespace FieldSheet.Models
{
    public class RemoteDataSynchronizationTracker : NotifyPropertyChangedBase
    {
        private RemoteDataSynchronizationTracker _parent;

        [Ignore]
        public RemoteDataSynchronizationTracker Parent
        {
            get => _parent;
            set
            {
                SetProperty(ref _parent, value);
            }
        }

        /// <summary>
        /// Recurses up the Parent chain and returns the first node with no parent, so a node
        /// without a parent returns itself. The chain must not loop back on itself, because the
        /// recursion stops only at a parentless node.
        /// </summary>
        protected RemoteDataSynchronizationTracker GetTopParent()
        {
            if (_parent != null)
            {
                return _parent.GetTopParent();
            }
            return this;
        }

        /// <summary>
        /// Starts true, so a new object counts as saved until something sets it to false.
        /// </summary>
        private bool _isSavedToServer = true;

        public bool IsSavedToServer
        {
            get => _isSavedToServer;
            set
            {
                // Returning on an unchanged value means the root hook runs only on a real change.
                // Repeated writes of the same value do not re-notify the root.
                if (value == _isSavedToServer)
                {
                    return;
                }

                _isSavedToServer = value;
                var topParent = GetTopParent();
                if (topParent == null)
                {
                    throw new Exception("OfflineModelBase derived object that doesn't have a top level parent");
                }
                // The root receives the inverse of the new value. For example, setting false on a
                // child calls SetTopParentNeedsUpload(true) on the root.
                topParent.SetTopParentNeedsUpload(!value);
            }
        }

        protected virtual void SetTopParentNeedsUpload(bool childNeedsUpload)
        {
        }

        private bool _isMarkedForDelete;

        public bool IsMarkedForDelete
        {
            get => _isMarkedForDelete;
            set
            {
                SetProperty(ref _isMarkedForDelete, value);
            }
        }

        private string _lastMobileAppError = "";

        public string LastMobileAppError
        {
            get => _lastMobileAppError;
            set
            {
                // The root hook takes no argument and also runs when the error is cleared to an
                // empty string.
                if (_lastMobileAppError != value)
                {
                    _lastMobileAppError = value;
                    var topParent = GetTopParent();
                    if (topParent == null)
                    {
                        return;
                    }
                    topParent.SetTopParentHasErrors();
                }
            }
        }

        protected virtual void SetTopParentHasErrors()
        {
        }

        /// <summary>
        /// A plain counter that nothing in this class updates.
        /// </summary>
        public int MobileAppErrorCount { get; set; }
    }
}
