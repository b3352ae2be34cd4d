/*
 * Owns a SQLite connection that Initialize receives once, and every other member reads or writes
 * through it, so Initialize has to run first. At startup the active row in SchemaVersion is
 * compared with a built-in version string. When they differ, or no active row exists, the
 * work-order and reference tables are dropped and recreated, the old version row is flagged
 * inactive and a new active one is written, and an existing install then reloads settings and
 * clears site caches. Work orders move as object graphs through SQLiteNetExtensions calls that
 * lock on the connection itself. Reference tables are each replaced wholesale, clear then insert,
 * under a separate reference-data lock, and bulk and single-row delete helpers clear either the
 * work-order side or the reference side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Models;
using UBService = FieldSheet.Models.WorkOrderDeep.UBService;
using UBMeter = FieldSheet.Models.WorkOrderDeep.UBMeter;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace FieldSheet.Services
{
    /// <summary>
    /// Holds only static state, so all callers in the process share one connection and both lock
    /// objects. Nothing here opens, closes or disposes the connection; it arrives ready to use in
    /// Initialize.
    /// </summary>
    public static class DbManager
    {
        /// <summary>
        /// Set only by Initialize, and every other member dereferences it. Methods that lock on it
        /// would throw ArgumentNullException from the lock statement if Initialize had not run yet.
        /// The same object serves as the lock for work-order and general writes.
        /// </summary>
        private static SQLiteConnection _sqLiteConnection;
        /// <summary>
        /// Compared by plain string equality with the active SchemaVersion row, so any difference
        /// triggers a full rebuild, whether the stored value is older or newer. Changing this
        /// literal is what makes every install drop and recreate its tables on its next Initialize.
        /// </summary>
        private static string _schemaVersion = "03.25.2021112700";
        /// <summary>
        /// Serializes the reference-data Retrieve and Save pairs, so a reader never lands between a
        /// table's DeleteAll and its InsertAll. It is a different object from the connection lock.
        /// Reference operations are therefore ordered only among themselves and can run alongside
        /// work-order calls that lock on the connection.
        /// </summary>
        private static object _readOnlyReferenceDataLock = new object();

        /// <summary>
        /// Chooses one of three paths. With no SchemaVersion table, it creates the two bookkeeping
        /// tables and upgrades. With an active row whose Version equals _schemaVersion, it only
        /// logs. With a different Version or no active row, it upgrades. Example: a stored Version
        /// that differs from the literal by a single character still takes the upgrade path,
        /// because the check is plain inequality.
        /// </summary>
        public static void Initialize (SQLiteConnection sqLiteConnection)
        {
            // Stored first, because DatabaseExists and every branch below read this field.
            _sqLiteConnection = sqLiteConnection;

            // A missing SchemaVersion table is treated as a fresh database, whatever other tables
            // the file may already hold.
            if (!DatabaseExists ()) {
                WriteDiagnosticMessage ("Initialize(): Database doesn't exist");
                // UpgradeSchema never drops these two tables, yet it deletes CacheRefreshInfo rows
                // and queries SchemaVersion. Without these creates, those calls would fail on a
                // missing table.
                _sqLiteConnection.CreateTable<CacheRefreshInfo> ();
                _sqLiteConnection.CreateTable<SchemaVersion> ();
                UpgradeSchema ();
            } else {
                // Only a row flagged active counts, because UpgradeSchema leaves earlier versions
                // in the table with IsActive set to false. If several rows were flagged active,
                // FirstOrDefault takes whichever one the query returns first.
                var dbSchemaVersion = _sqLiteConnection.GetAllWithChildren<SchemaVersion> (schemaVersion => schemaVersion.IsActive == true).FirstOrDefault ();

                if (dbSchemaVersion != null) {
                    WriteDiagnosticMessage ($"Initialize(): Current schema version {dbSchemaVersion.Version}");

                    // Any inequality rebuilds. A database whose stored version is newer than this
                    // build's literal is also rebuilt with this build's tables.
                    if (dbSchemaVersion.Version != _schemaVersion) {
                        UpgradeSchema ();
                    } else {
                        WriteDiagnosticMessage ("Initialize(): Schema is already at the latest version. No action required");
                    }
                } else {
                    WriteDiagnosticMessage ("Initialize(): Database exists but unable to determine schema version");
                    // Reached when the table exists but no row is active. UpgradeSchema leaves
                    // exactly that state if it stops after flagging the old row inactive and
                    // before writing the new one, and running the rebuild again restores a known
                    // schema.
                    UpgradeSchema ();
                }
            }
        }

        /// <summary>
        /// Looks up the SchemaVersion table in sqlite_master by the CLR type name. ExecuteScalar
        /// returns null when no row matches, which yields false. No lock is taken.
        /// </summary>
        public static bool DatabaseExists ()
        {
            SQLiteCommand sqliteCommand = _sqLiteConnection.CreateCommand ("SELECT name FROM sqlite_master WHERE type='table' AND name=?", typeof(SchemaVersion).Name);
            return sqliteCommand.ExecuteScalar<string> () != null;
        }

        /// <summary>
        /// Runs in a fixed order: drop the work-order tables, then the reference tables; clear
        /// CacheRefreshInfo rows; deactivate the current version row; create all tables again;
        /// write the new active version; finally refresh settings and caches if a previous schema
        /// existed. SchemaVersion and CacheRefreshInfo are never dropped, so the version history
        /// survives each rebuild. Every row in the dropped tables is lost, stored work orders
        /// included.
        /// </summary>
        private static void UpgradeSchema ()
        {
            WriteDiagnosticMessage ($"UpgradeSchema(): Dropping existing schema and creating schema version {_schemaVersion}");

            // Deep data
            // ----------------------------------
            try
            {
                // Each drop sits in its own try with an empty catch. An exception from one table
                // is swallowed, and the remaining drops, the recreation and the version write
                // still run. A new work-order table needs a drop here, a create below and a
                // DeleteAll in DeleteAllWorkOrders.
                _sqLiteConnection.DropTable<ChecklistItemDeep> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<TaskComment> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<InventoryEntry> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<EquipmentEntry> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<SupplyEntry> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<LaborEntry> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<TaskAsset> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<Task> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrderComment> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<Contact> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<AssigneeSyncTracker> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<CustomDataSyncTracker> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<CustomDataActivity> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<CustomDataGlobal> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<CustomDataServicingDepartment> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<PhotoAttachment> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<AvailableActionStatus> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBService> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBMeter> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderMeter> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBServiceMeter> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderServiceMeter> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderServiceInfo> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderServiceInfos> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderCompletionInfo> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderComments> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderNote> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderCustomer> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderCompletionError> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrder> ();
            }
            catch (Exception)
            {
            }

            // Read-only reference data
            // -----------------------------
            try
            {
                // This reference list matches the create list below and the list in
                // DeleteAllReadOnlyReferenceData. A new reference type needs an entry in all three
                // places, plus its own Retrieve and Save pair.
                _sqLiteConnection.DropTable<Department> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UserPermission> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<Activity> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<ActivityRequestingDepartment> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrderSettings> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<BusinessRule> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<ItemLocation> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<Vendor> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<EquipmentAsset> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<Rate> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrderCustomCodeActivity> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrderCustomCodeGlobal> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrderCustomCodeServicingDepartment> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrderCustomFieldGroup> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrderCustomFieldActivity> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrderCustomFieldGlobal> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<WorkOrderCustomFieldServicingDepartment> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<AssigneeEmployee> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<AssigneeEmployeeDepartmentAssociation> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<AssigneeVendor> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<AssigneeCrew> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<AssigneeCustom> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<AssigneeUBTech> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<ResolutionCode> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<ActivityResolutionCodeAssociation> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBAvailableMeter> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBMeterReason> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBMeterReadCode> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBMeterStatus> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBServiceMeterStatus> ();
            }
            catch (Exception)
            {
            }

            try
            {
                _sqLiteConnection.DropTable<UBWorkOrderReason> ();
            }
            catch (Exception)
            {
            }

            _sqLiteConnection.DeleteAll<CacheRefreshInfo> (); //Need to clear this out since we are deleting the objects that it is tracking

            // Read before the new version row is written, so it still finds the old active row. It
            // is null on a fresh install or when no row was active, and that same null check
            // decides whether settings and caches are refreshed at the end.
            var currentSchemaVersion = _sqLiteConnection.GetAllWithChildren<SchemaVersion> (schemaVersion => schemaVersion.IsActive == true).FirstOrDefault ();

            if (currentSchemaVersion != null) {
                // Cleared and saved before any table is created. If a create below throws, the
                // next Initialize finds no active row and runs the whole upgrade again.
                currentSchemaVersion.IsActive = false;
                // The static type SchemaVersion selects the Update(SchemaVersion) overload, which
                // uses InsertOrReplace rather than the plain row update in Update(object).
                Update (currentSchemaVersion);
            }

            // Tables are created from the current model classes, so column and relationship
            // changes in those classes take effect here. Every recreated table starts empty.
            _sqLiteConnection.CreateTable<ChecklistItemDeep> ();
            _sqLiteConnection.CreateTable<TaskComment> ();
            _sqLiteConnection.CreateTable<InventoryEntry> ();
            _sqLiteConnection.CreateTable<EquipmentEntry> ();
            _sqLiteConnection.CreateTable<SupplyEntry> ();
            _sqLiteConnection.CreateTable<LaborEntry> ();
            _sqLiteConnection.CreateTable<TaskAsset> ();
            _sqLiteConnection.CreateTable<Task> ();
            _sqLiteConnection.CreateTable<WorkOrderComment> ();
            _sqLiteConnection.CreateTable<Contact> ();
            _sqLiteConnection.CreateTable<AssigneeSyncTracker> ();
            _sqLiteConnection.CreateTable<CustomDataSyncTracker> ();
            _sqLiteConnection.CreateTable<CustomDataActivity> ();
            _sqLiteConnection.CreateTable<CustomDataGlobal> ();
            _sqLiteConnection.CreateTable<CustomDataServicingDepartment> ();
            _sqLiteConnection.CreateTable<PhotoAttachment> ();
            _sqLiteConnection.CreateTable<AvailableActionStatus> ();
            _sqLiteConnection.CreateTable<UBService> ();
            _sqLiteConnection.CreateTable<UBMeter> ();
            _sqLiteConnection.CreateTable<UBWorkOrderMeter> ();
            _sqLiteConnection.CreateTable<UBServiceMeter> ();
            _sqLiteConnection.CreateTable<UBWorkOrderServiceMeter> ();
            _sqLiteConnection.CreateTable<UBWorkOrderServiceInfo> ();
            _sqLiteConnection.CreateTable<UBWorkOrderServiceInfos> ();
            _sqLiteConnection.CreateTable<UBWorkOrderCompletionInfo> ();
            _sqLiteConnection.CreateTable<UBWorkOrderComments> ();
            _sqLiteConnection.CreateTable<UBWorkOrderNote> ();
            _sqLiteConnection.CreateTable<UBWorkOrderCustomer> ();
            _sqLiteConnection.CreateTable<UBWorkOrderCompletionError> ();
            _sqLiteConnection.CreateTable<WorkOrder> ();

            // Read-only reference data
            // -----------------------------
            _sqLiteConnection.CreateTable<Department> ();
            // Reference tables also start empty. Their rows come back only when something saves
            // them again, such as the Save methods further down.
            _sqLiteConnection.CreateTable<UserPermission> ();
            _sqLiteConnection.CreateTable<Activity> ();
            _sqLiteConnection.CreateTable<ActivityRequestingDepartment> ();
            _sqLiteConnection.CreateTable<WorkOrderSettings> ();
            _sqLiteConnection.CreateTable<BusinessRule> ();
            _sqLiteConnection.CreateTable<ItemLocation> ();
            _sqLiteConnection.CreateTable<Vendor> ();
            _sqLiteConnection.CreateTable<EquipmentAsset> ();
            _sqLiteConnection.CreateTable<Rate> ();
            _sqLiteConnection.CreateTable<WorkOrderCustomCodeActivity> ();
            _sqLiteConnection.CreateTable<WorkOrderCustomCodeGlobal> ();
            _sqLiteConnection.CreateTable<WorkOrderCustomCodeServicingDepartment> ();
            _sqLiteConnection.CreateTable<WorkOrderCustomFieldGroup> ();
            _sqLiteConnection.CreateTable<WorkOrderCustomFieldActivity> ();
            _sqLiteConnection.CreateTable<WorkOrderCustomFieldGlobal> ();
            _sqLiteConnection.CreateTable<WorkOrderCustomFieldServicingDepartment> ();
            _sqLiteConnection.CreateTable<AssigneeEmployee> ();
            _sqLiteConnection.CreateTable<AssigneeEmployeeDepartmentAssociation> ();
            _sqLiteConnection.CreateTable<AssigneeVendor> ();
            _sqLiteConnection.CreateTable<AssigneeCrew> ();
            _sqLiteConnection.CreateTable<AssigneeCustom> ();
            _sqLiteConnection.CreateTable<AssigneeUBTech> ();
            _sqLiteConnection.CreateTable<ResolutionCode> ();
            _sqLiteConnection.CreateTable<ActivityResolutionCodeAssociation> ();
            _sqLiteConnection.CreateTable<UBAvailableMeter> ();
            _sqLiteConnection.CreateTable<UBMeterReason> ();
            _sqLiteConnection.CreateTable<UBMeterReadCode> ();
            _sqLiteConnection.CreateTable<UBMeterStatus> ();
            _sqLiteConnection.CreateTable<UBServiceMeterStatus> ();
            _sqLiteConnection.CreateTable<UBWorkOrderReason> ();

            // A new row rather than an edit of the old one, so earlier versions stay behind as
            // inactive history and Initialize finds this one by its IsActive flag. ModifiedDate
            // records local time.
            var newSchemaVersion = new SchemaVersion {
                Version = _schemaVersion,
                IsActive = true,
                ModifiedDate = DateTime.Now,
            };
            // Goes through InsertOrReplace, so this row, not yet stored, is inserted. A plain SQL
            // update only changes a row that already exists.
            Update (newSchemaVersion);

            // If there was an existing schema, clear any static caches and refresh settings. These things
            // are normally done when logging out or switching sites which is the only other time when the schema
            // would be refreshed. Since there's no existing schema here, we don't need to do this for a fresh
            // install or when there are breaking changes to the db that are being rolled out in a new release.
            // The schema will already be refreshed in the case of breaking changes as part of logging in,
            // which comes before the migration. 
            if (currentSchemaVersion != null) {
                // Both calls run only when currentSchemaVersion was found above, and only after
                // the new tables and the active version row exist.
                FieldSheetApp.InitializeSettings();
                DataCache.ClearSiteSpecificCaches();
            }            
        }

        // These are very special methods for use ONLY with read only reference data:
        // Department, AssigneeEmployee, AssigneeUBTech, AssigneeCrew, AssigneeUBTech, 
        // AssigneeCustom, ResolutionCode, Location, Vendor, WorkOrderSettings.
        //
        // These need to be used whenever saving or updating reference data that has a collection in it.
        public static void InsertOrReplaceWithoutChildren (Object obj)
        {
            // Takes no lock. The plain sqlite-net InsertOrReplace writes the row's mapped columns,
            // and relationship collections are left to the WithChildren extension calls, so
            // existing child rows are neither rewritten nor removed by this call.
            _sqLiteConnection.InsertOrReplace (obj);
        }

        // This needs to be used in-place of regular insert_or_replace with saves list of top-level, parent objects in a enumerable
        // along with chidren underneath those parents. Unlike read-only data, this is to be used sparingly and primarily fo things
        // like saving and updating work orders
        public static void InsertOrReplaceAllWithChildren<T>(IEnumerable<T> enumerable, bool isRecursive) {
            // With isRecursive true, the extension follows the whole object graph under each item.
            // With false, it writes each item and its first-level relationships only. The
            // connection lock is held for the entire batch.
            lock (_sqLiteConnection) {
                _sqLiteConnection.InsertOrReplaceAllWithChildren(enumerable, isRecursive);
            }
        }

        /// <summary>
        /// Plain sqlite-net update of the row matching obj's primary key; relationships are not
        /// written. When the argument's compile-time type is SchemaVersion or WorkOrder, the
        /// compiler picks the more specific overloads instead, and those behave differently:
        /// InsertOrReplace, and UpdateWithChildren.
        /// </summary>
        public static void Update (object obj)
        {
            lock (_sqLiteConnection) {
                _sqLiteConnection.Update (obj);
            }
        }

        // This is a generic function that only saves objects without saving children. It's a
        // catch-all for saving and updating general data. More specific versions of this function
        // should be used for tables that contain collections like Department, AssigneeEmployee,
        // AssigneUBTech, etc. 
        public static void SaveCollection<T> (IEnumerable<T> obj)
        {
            lock (_sqLiteConnection) {
                // The extension runs with its recursive flag at the default of false. Each item
                // and its direct relationships are written, but deeper levels of the graph are not
                // followed.
                _sqLiteConnection.InsertOrReplaceAllWithChildren(obj);
            }
        }

        //Only used when upgrade an existing schema version and we don't want to lose work from the current install in an unforseen way during the upgrade
        public static void DeleteAllReadOnlyReferenceData()
        {
            _sqLiteConnection.DeleteAll<CacheRefreshInfo>(); //Need to clear this out since we are deleting the objects that it is tracking

            // Read-only reference data
            // -----------------------------
            _sqLiteConnection.DeleteAll<Department>();
            _sqLiteConnection.DeleteAll<UserPermission>();
            _sqLiteConnection.DeleteAll<Activity>();
            _sqLiteConnection.DeleteAll<ActivityRequestingDepartment>();
            _sqLiteConnection.DeleteAll<WorkOrderSettings>();
            _sqLiteConnection.DeleteAll<BusinessRule>();
            _sqLiteConnection.DeleteAll<ItemLocation>();
            _sqLiteConnection.DeleteAll<Vendor>();
            _sqLiteConnection.DeleteAll<EquipmentAsset>();
            _sqLiteConnection.DeleteAll<Rate>();
            _sqLiteConnection.DeleteAll<WorkOrderCustomCodeActivity>();
            _sqLiteConnection.DeleteAll<WorkOrderCustomCodeGlobal>();
            _sqLiteConnection.DeleteAll<WorkOrderCustomCodeServicingDepartment>();
            _sqLiteConnection.DeleteAll<WorkOrderCustomFieldGroup>();
            _sqLiteConnection.DeleteAll<WorkOrderCustomFieldActivity>();
            _sqLiteConnection.DeleteAll<WorkOrderCustomFieldGlobal>();
            _sqLiteConnection.DeleteAll<WorkOrderCustomFieldServicingDepartment>();
            _sqLiteConnection.DeleteAll<AssigneeEmployee>();
            _sqLiteConnection.DeleteAll<AssigneeEmployeeDepartmentAssociation>();
            _sqLiteConnection.DeleteAll<AssigneeVendor>();
            _sqLiteConnection.DeleteAll<AssigneeCrew>();
            _sqLiteConnection.DeleteAll<AssigneeCustom>();
            _sqLiteConnection.DeleteAll<AssigneeUBTech>();
            _sqLiteConnection.DeleteAll<ResolutionCode>();
            _sqLiteConnection.DeleteAll<ActivityResolutionCodeAssociation>();
            _sqLiteConnection.DeleteAll<UBAvailableMeter>();
            _sqLiteConnection.DeleteAll<UBMeterReason>();
            _sqLiteConnection.DeleteAll<UBMeterReadCode>();
            _sqLiteConnection.DeleteAll<UBMeterStatus>();
            _sqLiteConnection.DeleteAll<UBServiceMeterStatus>();
            _sqLiteConnection.DeleteAll<UBWorkOrderReason>();
        }

        public static List<CacheRefreshInfo> RetrieveAllRefreshInfos () 
        {
            // Unfiltered read of every CacheRefreshInfo row with its first-level relationships,
            // done without a lock and returned as a new List.
            return new List<CacheRefreshInfo>(_sqLiteConnection.GetAllWithChildren<CacheRefreshInfo>());
        }    

        /// <summary>
        /// Chosen over Update(object) whenever the argument is typed SchemaVersion. InsertOrReplace
        /// lets the same call add a new version row or rewrite an existing one, and UpgradeSchema
        /// uses it both ways: once to flag the old row inactive and once to store the new row.
        /// </summary>
        public static void Update (SchemaVersion schemaVersion)
        {
            lock (_sqLiteConnection) {
                _sqLiteConnection.InsertOrReplace (schemaVersion);
            }
        }

        /// <summary>
        /// Empties the work-order side table by table. Reference tables, CacheRefreshInfo and
        /// SchemaVersion stay in place, and no lock is taken. Each DeleteAll runs on its own, so an
        /// exception partway leaves the earlier tables empty and the later ones still filled.
        /// </summary>
        public static void DeleteAllWorkOrders ()
        {
            _sqLiteConnection.DeleteAll<ChecklistItemDeep> ();
            _sqLiteConnection.DeleteAll<TaskComment> ();
            _sqLiteConnection.DeleteAll<InventoryEntry> ();
            _sqLiteConnection.DeleteAll<EquipmentEntry> ();
            _sqLiteConnection.DeleteAll<SupplyEntry> ();
            _sqLiteConnection.DeleteAll<LaborEntry> ();
            _sqLiteConnection.DeleteAll<Task> ();
            _sqLiteConnection.DeleteAll<WorkOrderComment> ();
            _sqLiteConnection.DeleteAll<Contact> ();
            _sqLiteConnection.DeleteAll<AssigneeSyncTracker> ();
            _sqLiteConnection.DeleteAll<CustomDataSyncTracker> ();
            _sqLiteConnection.DeleteAll<CustomDataActivity> ();
            _sqLiteConnection.DeleteAll<CustomDataGlobal> ();
            _sqLiteConnection.DeleteAll<CustomDataServicingDepartment> ();
            _sqLiteConnection.DeleteAll<PhotoAttachment> ();
            _sqLiteConnection.DeleteAll<AvailableActionStatus> ();
            _sqLiteConnection.DeleteAll<UBService>();
            _sqLiteConnection.DeleteAll<UBMeter>();
            _sqLiteConnection.DeleteAll<UBWorkOrderMeter>();
            _sqLiteConnection.DeleteAll<UBServiceMeter>();
            _sqLiteConnection.DeleteAll<UBWorkOrderServiceMeter>();
            _sqLiteConnection.DeleteAll<UBWorkOrderServiceInfo>();
            _sqLiteConnection.DeleteAll<UBWorkOrderServiceInfos>();
            _sqLiteConnection.DeleteAll<UBWorkOrderCompletionInfo>();
            _sqLiteConnection.DeleteAll<UBWorkOrderComments>();
            _sqLiteConnection.DeleteAll<UBWorkOrderNote>();
            _sqLiteConnection.DeleteAll<UBWorkOrderCustomer>();
            _sqLiteConnection.DeleteAll<UBWorkOrderCompletionError>();
            _sqLiteConnection.DeleteAll<WorkOrder> ();
        }

        /// <summary>
        /// Deletes the single row whose primary key equals the entry's Id, with no cascade to
        /// anything else. A key that matches no row deletes nothing. No lock is taken, as with the
        /// other single-row deletes here.
        /// </summary>
        public static void DeleteInventoryEntry (InventoryEntry inventoryEntry)
        {
            _sqLiteConnection.Delete<InventoryEntry> (inventoryEntry.Id);
        }

        public static void DeleteEquipmentEntry (EquipmentEntry equipmentEntry)
        {
            _sqLiteConnection.Delete<EquipmentEntry> (equipmentEntry.Id);
        }

        public static void DeleteLaborEntry (LaborEntry laborEntry)
        {
            _sqLiteConnection.Delete<LaborEntry> (laborEntry.Id);
        }

        public static void DeleteSupplyEntry (SupplyEntry supplyEntry)
        {
            _sqLiteConnection.Delete<SupplyEntry> (supplyEntry.Id);
        }

        /// <summary>
        /// The two DeleteComment overloads are told apart by the argument's compile-time type,
        /// which selects the TaskComment or the WorkOrderComment table. Each removes one row by Id.
        /// </summary>
        public static void DeleteComment (TaskComment taskComment)
        {
            _sqLiteConnection.Delete<TaskComment> (taskComment.Id);
        }

        public static void DeleteComment (WorkOrderComment workOrderComment)
        {
            _sqLiteConnection.Delete<WorkOrderComment> (workOrderComment.Id);
        }

        /// <summary>
        /// The custom data types are keyed by their PrimaryKey property rather than an Id, so that
        /// value is what gets passed to Delete.
        /// </summary>
        public static void DeleteWorkOrderCustomDataActivity (CustomDataActivity workOrderCustomDataActivity)
        {
            _sqLiteConnection.Delete<CustomDataActivity> (workOrderCustomDataActivity.PrimaryKey);
        }

        public static void DeleteWorkOrderCustomDataGlobal (CustomDataGlobal workOrderCustomDataGlobal)
        {
            _sqLiteConnection.Delete<CustomDataGlobal> (workOrderCustomDataGlobal.PrimaryKey);
        }

        public static void DeleteWorkOrderCustomDataServicingDepartment (CustomDataServicingDepartment workOrderCustomDataServicingDepartment)
        {
            _sqLiteConnection.Delete<CustomDataServicingDepartment> (workOrderCustomDataServicingDepartment.PrimaryKey);
        }

        // Work Orders
        // -----------------------
        public static ObservableCollection<WorkOrder> RetrieveAllWorkOrders ()
        {
            // recursive: true loads every work order with its full related graph in one call, so
            // the cost grows with every related table, not only with the number of orders. The
            // lock is held until the ObservableCollection has been built from the result.
            lock (_sqLiteConnection)
            {
                return new ObservableCollection<WorkOrder>(_sqLiteConnection.GetAllWithChildren<WorkOrder>(recursive: true));
            }
        }

        public static void SaveWithChildren (WorkOrder workOrder)
        {
            lock (_sqLiteConnection)
            {
                // Inserts the order, or replaces the stored one. With the recursive flag true, the
                // extension does the same for every related object below it, so new or edited
                // children are written along with the order.
                _sqLiteConnection.InsertOrReplaceWithChildren(workOrder, true);
            }
        }

        /// <summary>
        /// Writes only the WorkOrder row's own columns and leaves the child tables as they are. It
        /// fits a change that touches no related objects.
        /// </summary>
        public static void UpdateNoChildren (WorkOrder workOrder)
        {
            lock (_sqLiteConnection)
            {
                _sqLiteConnection.Update(workOrder);
            }
        }

        public static void Update (WorkOrder workOrder)
        {
            lock (_sqLiteConnection)
            {
                // UpdateWithChildren updates the order's row and its relationships through the
                // extension library, unlike UpdateNoChildren above, which writes the row alone.
                _sqLiteConnection.UpdateWithChildren(workOrder);
            }
        }

        public static void Remove (WorkOrder workOrder)
        {
            lock (_sqLiteConnection)
            {
                // The second argument is the extension's recursive flag. Related objects that the
                // model marks for cascade delete are removed together with the order.
                _sqLiteConnection.Delete(workOrder, true);
            }
        }

        public static void Remove (Object obj)
        {
            lock (_sqLiteConnection)
            {
                // Plain delete by primary key for any mapped object, with no children touched. An
                // argument typed WorkOrder binds to the overload above instead, which deletes
                // recursively.
                _sqLiteConnection.Delete(obj);
            }
        }

        // Global Collections
        // --------------------------
        public static List<Department> RetrieveDepartments ()
        {
            // Most reference pairs below follow this shape: Retrieve reads the whole table under
            // the reference lock, and Save clears the table and inserts the new list under the
            // same lock. Rows come back in whatever order SQLite yields, with no sort, except for
            // vendors.
            lock (_readOnlyReferenceDataLock)
            {
                // GetAllWithChildren with no filter loads every department together with its
                // first-level relationships. The result is wrapped in a new List before the lock
                // is released.
                return new List<Department>(_sqLiteConnection.GetAllWithChildren<Department>());
            }
        }

        /// <summary>
        /// Replace-all semantics: with 40 stored rows and a list of 35, the table ends with 35, and
        /// an empty list leaves it empty. InsertAll's true argument runs the inserts in one
        /// transaction, but DeleteAll has already run as its own statement. An exception during the
        /// inserts rolls back only the inserts and leaves the table empty.
        /// </summary>
        public static void SaveDepartments (List<Department> departments)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<Department>();
                _sqLiteConnection.InsertAll(departments, true);
            }
        }

        public static List<UserPermission> RetrieveUserPermissions()
        {
            lock (_readOnlyReferenceDataLock)
            {
                // Reads every permission row, including its first-level relationships, in table
                // order.
                return new List<UserPermission>(_sqLiteConnection.GetAllWithChildren<UserPermission>());
            }
        }
        /// <summary>
        /// Replaces the whole permission table with the list: 3 stored rows and a list of 5 leave 5
        /// rows. A null list reaches InsertAll only after the old rows are already gone.
        /// </summary>
        public static void SaveUserPermissions (List<UserPermission> userPermissions)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<UserPermission>();
                _sqLiteConnection.InsertAll(userPermissions, true);
            }
        }

        public static List<AssigneeEmployee> RetrieveEmployeeAssignees ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<AssigneeEmployee>(_sqLiteConnection.GetAllWithChildren<AssigneeEmployee>());
            }
        }

        /// <summary>
        /// Each assignee kind has its own table and its own Save method. Replacing employees leaves
        /// vendor, crew, custom and tech assignees exactly as they were.
        /// </summary>
        public static void SaveEmployeeAssignees (List<AssigneeEmployee> employeeAssignees)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<AssigneeEmployee>();
                _sqLiteConnection.InsertAll(employeeAssignees, true);
            }
        }

        public static List<AssigneeEmployeeDepartmentAssociation> RetrieveEmployeeAssigneeDepartmentAssociations()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<AssigneeEmployeeDepartmentAssociation>(_sqLiteConnection.GetAllWithChildren<AssigneeEmployeeDepartmentAssociation>());
            }
        }

        /// <summary>
        /// Stored apart from AssigneeEmployee. Saving employees does not refresh these association
        /// rows, so a caller updating both has to call both Save methods.
        /// </summary>
        public static void SaveEmployeeAssigneeDepartmentAssociations (List<AssigneeEmployeeDepartmentAssociation> employeeAssigneeDepartmentAssociations)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<AssigneeEmployeeDepartmentAssociation>();
                _sqLiteConnection.InsertAll(employeeAssigneeDepartmentAssociations, true);
            }
        }

        public static List<AssigneeVendor> RetrieveVendorAssignees ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<AssigneeVendor>(_sqLiteConnection.GetAllWithChildren<AssigneeVendor>());
            }
        }

        /// <summary>
        /// Same clear-then-insert pattern under the reference lock. Only the AssigneeVendor table
        /// is touched, not the Vendor table that SaveVendors replaces.
        /// </summary>
        public static void SaveVendorAssignees (List<AssigneeVendor> vendorAssignees)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<AssigneeVendor>();
                _sqLiteConnection.InsertAll(vendorAssignees, true);
            }
        }

        public static List<AssigneeCrew> RetrieveCrewAssignees ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<AssigneeCrew>(_sqLiteConnection.GetAllWithChildren<AssigneeCrew>());
            }
        }

        /// <summary>
        /// Replaces the crew assignee table in one locked step, so a concurrent
        /// RetrieveCrewAssignees sees either the old set or the new one, never the empty table in
        /// between.
        /// </summary>
        public static void SaveCrewAssignees (List<AssigneeCrew> crewAssignees)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<AssigneeCrew>();
                _sqLiteConnection.InsertAll(crewAssignees, true);
            }
        }

        public static List<AssigneeCustom> RetrieveCustomAssignees ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<AssigneeCustom>(_sqLiteConnection.GetAllWithChildren<AssigneeCustom>());
            }
        }

        public static void SaveCustomAssignees (List<AssigneeCustom> customAssignees)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<AssigneeCustom>();
                _sqLiteConnection.InsertAll(customAssignees, true);
            }
        }

        public static List<AssigneeUBTech> RetrieveUBTechAssignees ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<AssigneeUBTech>(_sqLiteConnection.GetAllWithChildren<AssigneeUBTech>());
            }
        }

        /// <summary>
        /// Same clear-then-insert pattern as the other assignee saves. An empty list leaves no tech
        /// assignees stored.
        /// </summary>
        public static void SaveUBTechAssignees (List<AssigneeUBTech> ubTechAssignees)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<AssigneeUBTech>();
                _sqLiteConnection.InsertAll(ubTechAssignees, true);
            }
        }

        public static List<Activity> RetrieveActivities ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<Activity>(_sqLiteConnection.GetAllWithChildren<Activity>());
            }
        }

        /// <summary>
        /// Only activity rows are replaced. ActivityRequestingDepartment and
        /// ActivityResolutionCodeAssociation rows keep what they held and are refreshed through
        /// their own methods.
        /// </summary>
        public static void SaveActivities (List<Activity> activities)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<Activity>();
                _sqLiteConnection.InsertAll(activities, true);
            }
        }

        public static List<ActivityRequestingDepartment> RetrieveActivityRequestingDepartments ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<ActivityRequestingDepartment>(_sqLiteConnection.GetAllWithChildren<ActivityRequestingDepartment>());
            }
        }

        /// <summary>
        /// Clears and refills the requesting-department links independently of SaveActivities.
        /// Calling only one of the two leaves the other table as it was.
        /// </summary>
        public static void SaveActivityRequestingDepartments (List<ActivityRequestingDepartment> ActivityRequestingDepartments)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<ActivityRequestingDepartment>();
                _sqLiteConnection.InsertAll(ActivityRequestingDepartments, true);
            }
        }

        /// <summary>
        /// Treats the settings table as holding a single record. The first row read is returned,
        /// and an empty table still yields an object, so callers never receive null from here.
        /// </summary>
        public static WorkOrderSettings RetrieveWorkOrderSettings ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                var workOrderSettingsList = _sqLiteConnection.GetAllWithChildren<WorkOrderSettings>();

                // With 0 rows, a new default WorkOrderSettings is returned, and it is not written
                // to the table. With 1 or more rows, index 0 is returned, so any extra rows never
                // surface.
                if (workOrderSettingsList.Count > 0) {
                    return workOrderSettingsList[0];
                } else {
                    return new WorkOrderSettings ();
                }
            }
        }

        /// <summary>
        /// A single object goes through plain Insert rather than InsertAll, so no transaction wraps
        /// it. After DeleteAll, this row is the table's only content, which
        /// RetrieveWorkOrderSettings then reads back at index 0.
        /// </summary>
        public static void SaveWorkOrderSettings (WorkOrderSettings workOrderSettings)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<WorkOrderSettings>();
                _sqLiteConnection.Insert (workOrderSettings);
            }
        }

        public static List<BusinessRule> RetrieveBusinessRules ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<BusinessRule>(_sqLiteConnection.GetAllWithChildren<BusinessRule>());
            }
        }

        /// <summary>
        /// Replacement runs under the reference lock, so RetrieveBusinessRules on another thread
        /// waits and then sees either the old rules or the new ones.
        /// </summary>
        public static void SaveBusinessRules (List<BusinessRule> businessRules)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<BusinessRule>();
                _sqLiteConnection.InsertAll(businessRules, true);
            }
        }

        public static List<ItemLocation> RetrieveLocations ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<ItemLocation>(_sqLiteConnection.GetAllWithChildren<ItemLocation>());
            }
        }

        /// <summary>
        /// Clears the ItemLocation table and inserts the new list; RetrieveLocations reads the same
        /// table back in stored order.
        /// </summary>
        public static void SaveLocations (List<ItemLocation> locations)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<ItemLocation>();
                _sqLiteConnection.InsertAll(locations, true);
            }
        }

        /// <summary>
        /// The only reference read that sorts its result before returning it.
        /// </summary>
        public static List<Vendor> RetrieveVendors ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                var vendors = new List<Vendor>(_sqLiteConnection.GetAllWithChildren<Vendor>());
                // OrderBy is an ascending, stable sort on Name. Names B, A, C come back as A, B,
                // C, and vendors with equal names keep the order the table returned.
                return vendors.OrderBy (v => v.Name).ToList();
            }
        }

        /// <summary>
        /// Vendors are stored in whatever order the list has; the sort happens only on retrieval.
        /// </summary>
        public static void SaveVendors (List<Vendor> vendors)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<Vendor>();
                _sqLiteConnection.InsertAll(vendors, true);
            }
        }

        public static List<EquipmentAsset> RetrieveEquipmentAssets ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<EquipmentAsset>(_sqLiteConnection.GetAllWithChildren<EquipmentAsset>());
            }
        }

        public static void SaveEquipmentAssets (List<EquipmentAsset> equipmentAssets)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<EquipmentAsset>();
                _sqLiteConnection.InsertAll(equipmentAssets, true);
            }
        }

        /// <summary>
        /// Reads the entire Rate table, with first-level relationships, in stored order.
        /// </summary>
        public static List<Rate> RetrieveEquipmentRates ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<Rate>(_sqLiteConnection.GetAllWithChildren<Rate>());
            }
        }

        public static void SaveEquipmentRates (List<Rate> equipmentRates)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<Rate>();
                _sqLiteConnection.InsertAll(equipmentRates, true);
            }
        }

        /// <summary>
        /// Custom codes and custom fields each come in Activity, Global and ServicingDepartment
        /// variants, and each variant has its own table and its own method pair. Saving one variant
        /// leaves the other two unchanged.
        /// </summary>
        public static List<WorkOrderCustomCodeActivity> RetrieveWorkOrderCustomCodeActivities ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<WorkOrderCustomCodeActivity>(_sqLiteConnection.GetAllWithChildren<WorkOrderCustomCodeActivity>());
            }
        }

        public static void SaveWorkOrderCustomCodeActivities (List<WorkOrderCustomCodeActivity> workOrderCustomCodeActivities)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<WorkOrderCustomCodeActivity>();
                _sqLiteConnection.InsertAll(workOrderCustomCodeActivities, true);
            }
        }

        public static List<WorkOrderCustomCodeGlobal> RetrieveWorkOrderCustomCodeGlobals ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<WorkOrderCustomCodeGlobal>(_sqLiteConnection.GetAllWithChildren<WorkOrderCustomCodeGlobal>());
            }
        }

        public static void SaveWorkOrderCustomCodeGlobals (List<WorkOrderCustomCodeGlobal> workOrderCustomCodeGlobals)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<WorkOrderCustomCodeGlobal>();
                _sqLiteConnection.InsertAll(workOrderCustomCodeGlobals, true);
            }
        }

        public static List<WorkOrderCustomCodeServicingDepartment> RetrieveWorkOrderCustomCodeServicingDepartments ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<WorkOrderCustomCodeServicingDepartment>(_sqLiteConnection.GetAllWithChildren<WorkOrderCustomCodeServicingDepartment>());
            }
        }

        public static void SaveWorkOrderCustomCodeServicingDepartments (List<WorkOrderCustomCodeServicingDepartment> workOrderCustomCodeServicingDepartments)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<WorkOrderCustomCodeServicingDepartment>();
                _sqLiteConnection.InsertAll(workOrderCustomCodeServicingDepartments, true);
            }
        }

        /// <summary>
        /// Field groups are stored apart from the three custom field variants below. Saving groups
        /// does not refresh those tables, and saving them does not refresh the groups.
        /// </summary>
        public static List<WorkOrderCustomFieldGroup> RetrieveWorkOrderCustomFieldGroups ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<WorkOrderCustomFieldGroup>(_sqLiteConnection.GetAllWithChildren<WorkOrderCustomFieldGroup>());
            }
        }

        public static void SaveWorkOrderCustomFieldGroups (List<WorkOrderCustomFieldGroup> workOrderCustomFieldGroups)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<WorkOrderCustomFieldGroup>();
                _sqLiteConnection.InsertAll(workOrderCustomFieldGroups, true);
            }
        }

        public static List<WorkOrderCustomFieldActivity> RetrieveWorkOrderCustomFieldActivities ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<WorkOrderCustomFieldActivity>(_sqLiteConnection.GetAllWithChildren<WorkOrderCustomFieldActivity>());
            }
        }

        public static void SaveWorkOrderCustomFieldActivities (List<WorkOrderCustomFieldActivity> workOrderCustomFieldActivities)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<WorkOrderCustomFieldActivity>();
                _sqLiteConnection.InsertAll(workOrderCustomFieldActivities, true);
            }
        }

        public static List<WorkOrderCustomFieldGlobal> RetrieveWorkOrderCustomFieldGlobals ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<WorkOrderCustomFieldGlobal>(_sqLiteConnection.GetAllWithChildren<WorkOrderCustomFieldGlobal>());
            }
        }

        public static void SaveWorkOrderCustomFieldGlobals (List<WorkOrderCustomFieldGlobal> workOrderCustomFieldGlobals)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<WorkOrderCustomFieldGlobal>();
                _sqLiteConnection.InsertAll(workOrderCustomFieldGlobals, true);
            }
        }

        public static List<WorkOrderCustomFieldServicingDepartment> RetrieveWorkOrderCustomFieldServicingDepartments ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<WorkOrderCustomFieldServicingDepartment>(_sqLiteConnection.GetAllWithChildren<WorkOrderCustomFieldServicingDepartment>());
            }
        }

        public static void SaveWorkOrderCustomFieldServicingDepartments (List<WorkOrderCustomFieldServicingDepartment> workOrderCustomFieldServicingDepartments)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<WorkOrderCustomFieldServicingDepartment>();
                _sqLiteConnection.InsertAll(workOrderCustomFieldServicingDepartments, true);
            }
        }

        /// <summary>
        /// Reads all resolution codes in stored order; their links to activities live in a separate
        /// association table.
        /// </summary>
        public static List<ResolutionCode> RetrieveResolutionCodes ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<ResolutionCode>(_sqLiteConnection.GetAllWithChildren<ResolutionCode>());
            }
        }

        public static void SaveResolutionCodes (List<ResolutionCode> resolutionCodes)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<ResolutionCode>();
                _sqLiteConnection.InsertAll(resolutionCodes, true);
            }
        }

        public static List<ActivityResolutionCodeAssociation> RetrieveActivityResolutionCodeAssociations ()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<ActivityResolutionCodeAssociation>(_sqLiteConnection.GetAllWithChildren<ActivityResolutionCodeAssociation>());
            }
        }

        /// <summary>
        /// Replaces only the activity-to-resolution-code links. The ResolutionCode and Activity
        /// tables keep their rows, so the lists may be saved in any order.
        /// </summary>
        public static void SaveActivityResolutionCodeAssociations (List<ActivityResolutionCodeAssociation> activityResolutionCodeAssociations)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<ActivityResolutionCodeAssociation>();
                _sqLiteConnection.InsertAll(activityResolutionCodeAssociations, true);
            }
        }

        public static List<UBAvailableMeter> RetrieveUBAvailableMeters()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<UBAvailableMeter>(_sqLiteConnection.GetAllWithChildren<UBAvailableMeter>());
            }
        }

        /// <summary>
        /// Clears UBAvailableMeter and inserts the list in one transaction after the delete. An
        /// exception during the inserts leaves the table with no available meters.
        /// </summary>
        public static void SaveUBAvailableMeters(List<UBAvailableMeter> ubAvailableMeters)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<UBAvailableMeter>();
                _sqLiteConnection.InsertAll(ubAvailableMeters, true);
            }
        }

        public static List<UBMeterReason> RetrieveUBMeterReasons()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<UBMeterReason>(_sqLiteConnection.GetAllWithChildren<UBMeterReason>());
            }
        }

        public static void SaveUBMeterReasons(List<UBMeterReason> ubMeterReasons)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<UBMeterReason>();
                _sqLiteConnection.InsertAll(ubMeterReasons, true);
            }
        }

        public static List<UBMeterReadCode> RetrieveUBMeterReadCodes()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<UBMeterReadCode>(_sqLiteConnection.GetAllWithChildren<UBMeterReadCode>());
            }
        }

        public static void SaveUBMeterReadCodes(List<UBMeterReadCode> ubMeterReadCodes)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<UBMeterReadCode>();
                _sqLiteConnection.InsertAll(ubMeterReadCodes, true);
            }
        }

        public static List<UBMeterStatus> RetrieveUBMeterStatuses()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<UBMeterStatus>(_sqLiteConnection.GetAllWithChildren<UBMeterStatus>());
            }
        }

        public static void SaveUBMeterStatuses(List<UBMeterStatus> ubMeterStatuses)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<UBMeterStatus>();
                _sqLiteConnection.InsertAll(ubMeterStatuses, true);
            }
        }

        /// <summary>
        /// Reads service meter statuses from their own table, separate from the meter statuses
        /// above.
        /// </summary>
        public static List<UBServiceMeterStatus> RetrieveUBServiceMeterStatuses()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<UBServiceMeterStatus>(_sqLiteConnection.GetAllWithChildren<UBServiceMeterStatus>());
            }
        }

        public static void SaveUBServiceMeterStatuses(List<UBServiceMeterStatus> ubServiceMeterStatuses)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<UBServiceMeterStatus>();
                _sqLiteConnection.InsertAll(ubServiceMeterStatuses, true);
            }
        }

        public static List<UBWorkOrderReason> RetrieveUBWorkOrderReasons()
        {
            lock (_readOnlyReferenceDataLock)
            {
                return new List<UBWorkOrderReason>(_sqLiteConnection.GetAllWithChildren<UBWorkOrderReason>());
            }
        }

        /// <summary>
        /// The last of the reference pairs; like the others, it clears the whole table before
        /// inserting the new list.
        /// </summary>
        public static void SaveUBWorkOrderReasons(List<UBWorkOrderReason> ubWorkOrderReasons)
        {
            lock (_readOnlyReferenceDataLock)
            {
                _sqLiteConnection.DeleteAll<UBWorkOrderReason>();
                _sqLiteConnection.InsertAll(ubWorkOrderReasons, true);
            }
        }

        /// <summary>
        /// Adds the class name as a prefix, so the Initialize message "Database doesn't exist" is
        /// logged as "DbManager: Initialize(): Database doesn't exist".
        /// </summary>
        private static void WriteDiagnosticMessage (string message)
        {
            FieldSheetApp.WriteDiagnostic ($"{nameof(DbManager)}: {message}");
        }
    }
}
