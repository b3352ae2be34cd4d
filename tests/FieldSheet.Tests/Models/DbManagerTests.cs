/*
 * Exercises DbManager against a temporary SQLite file unique to each test instance. Start opens a
 * new connection to that file and passes it to DbManager.Initialize, so a second Start in a test
 * acts as an app restart that reads back what the first connection wrote. Every connection is kept
 * so Dispose can close them all before deleting the file. FromServer builds one work order from
 * server DTOs. One test instead drives the whole app on the device through SignedInPhone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.Tests.IxroliaXamarin;
using SQLite;
using Xamarin.Forms;
using Xunit;
using Task = FieldSheet.Models.WorkOrderDeep.Task;

namespace FieldSheet.Tests.Models
{
    /// <summary>
    /// DbManager holds one static connection, so every test that opens it belongs to this collection.
    /// </summary>
    [CollectionDefinition("DbManager", DisableParallelization = true)]
    public class DbManagerCollection
    {
    }

    /// <summary>
    /// Work orders as the app stores them: built from the server's DTOs, saved and read back through
    /// DbManager on a database file that outlives its connection (an app restart).
    /// </summary>
    [Collection("DbManager")]
    public class DbManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own file and never
        /// sees another test's data.
        /// </summary>
        readonly string _path = Path.Combine(Path.GetTempPath(), $"fieldsheet-tests-{Guid.NewGuid():N}.db3");
        /// <summary>
        /// Connections are not closed on restart; all of them are closed in Dispose, before the
        /// file is deleted.
        /// </summary>
        readonly List<SQLiteConnection> _connections = new List<SQLiteConnection>();

        /// <summary>
        /// Opens the database file as the app does at start.
        /// </summary>
        SQLiteConnection Start()
        {
            var connection = new SQLiteConnection(_path);
            _connections.Add(connection);
            DbManager.Initialize(connection);
            return connection;
        }

        /// <summary>
        /// Builds a server-side work order with one comment and one task. The task has one comment
        /// and one labor entry of quantity 2.5, and empty arrays for the other entry kinds. The
        /// read-back and search tests match against these values.
        /// </summary>
        static WorkOrder FromServer()
        {
            var task = new TaskDTO
            {
                Id = 71,
                ActivityId = "5",
                ActivityCode = "HYD",
                Comments = new[] { new TaskCommentDTO { Id = 9, Text = "Valve stuck open", Date = new DateTime(2021, 3, 2) } },
                ChecklistItems = new ChecklistItemDTO[0],
                EquipmentEntries = new EquipmentEntryDTO[0],
                InventoryEntries = new InventoryEntryDTO[0],
                LaborEntries = new[] { new LaborEntryDTO { Id = 12, EmployeeFullName = "Dana Whitfield", Quantity = 2.5, Date = new DateTime(2021, 3, 2) } },
                SupplyEntries = new SupplyEntryDTO[0],
            };
            return new WorkOrder(new WorkOrderDTO
            {
                Id = 3001,
                Number = "WO-3001",
                Description = "Flush hydrant",
                StatusCode = (int)WorkOrder.StatusEnum.InProgress,
                Comments = new[] { new WorkOrderCommentDTO { Id = 44, Text = "Call before arriving", Date = new DateTime(2021, 3, 1) } },
                Tasks = new[] { task },
            });
        }

        [Fact]
        public void SaveWithChildren_ReadsBackTasksEntriesAndComments()
        {
            Start();
            DbManager.SaveWithChildren(FromServer());

            // The second Start replaces DbManager's connection, so the read comes from the file
            // and not from objects the first connection produced.
            Start();
            var workOrder = DbManager.RetrieveAllWorkOrders().Single();

            Assert.Equal("WO-3001", workOrder.Number);
            Assert.Equal(WorkOrder.StatusEnum.InProgress, workOrder.Status);
            Assert.Equal("Call before arriving", workOrder.Comments.Single().Text);
            var task = workOrder.Tasks.Single();
            Assert.Equal("Valve stuck open", task.Comments.Single().Text);
            Assert.Equal(2.5, task.LaborEntries.Single().Quantity);
            Assert.False(workOrder.NeedsUpload);
        }

        [Fact]
        public void PendingComment_StillNeedsUploadAfterRestart()
        {
            Start();
            var workOrder = FromServer();
            DbManager.SaveWithChildren(workOrder);

            // As AddCommentPage adds a comment while offline.
            var comment = new WorkOrderComment { Id = "offline_1" };
            workOrder.Comments.Add(comment);
            comment.WorkOrder = workOrder;
            comment.Text = "Hydrant replaced";
            comment.IsSavedToServer = false;
            DbManager.SaveWithChildren(workOrder);

            Start();
            var reloaded = DbManager.RetrieveAllWorkOrders().Single();

            // The order was first saved with NeedsUpload false; after the reload it reports true
            // because of the unsaved comment.
            Assert.True(reloaded.NeedsUpload);
            Assert.False(reloaded.Comments.Single(c => c.Id == "offline_1").IsSavedToServer);
            Assert.True(reloaded.HasPendingActivityIncludingChildren());
        }

        [Fact]
        public void PendingComment_StillListedAfterRestartOnline()
        {
            // Unlike the other tests, this one drives the whole app through SignedInPhone. A
            // comment added offline must still be listed as pending after a restart in which
            // sign-in loads work orders from the server.
            using (var phone = new Pages.SignedInPhone())
            {
                phone.Device.Run("row workOrdersListView 24002");
                phone.Device.Run("network off");
                phone.Device.Run("tap fab");
                phone.Device.Run("tap Comments");
                phone.Device.Run("tap AddItemStackLayout");
                phone.Device.Run("type CommentEditor \"Hydrant replaced\"");
                phone.Device.Run("tap Add");
                phone.Device.Run("answer OK");

                // The phone is online again: the sign-in reads the server's work orders.
                phone.Restart();
                phone.Device.Run("type Username jsmith");
                phone.Device.Run("type Password field123");
                phone.Device.Run("tap Login");
                phone.Device.Run("tap ic_more_vert_white_24dp.png");
                phone.Device.Run("answer \"Pending Offline Activity\"");

                Assert.Contains("| 24002 | In Progress |", phone.Device.Run("show"));
            }
        }

        [Fact]
        public void Initialize_OtherSchemaVersion_DropsAndRecreatesTables()
        {
            var connection = Start();
            DbManager.SaveWithChildren(FromServer());
            // Changes the stored schema version, so the next Initialize finds a version other than
            // its own.
            connection.Execute("UPDATE SchemaVersion SET Version = ?", "01.00.2017010100");

            // Initialize then keeps the old version row marked inactive, adds an active row for
            // its own version and starts from empty tables, so the saved work order is gone.
            connection = Start();

            Assert.Empty(DbManager.RetrieveAllWorkOrders());
            var versions = connection.Table<SchemaVersion>().ToList();
            Assert.False(versions.Single(v => v.Version == "01.00.2017010100").IsActive);
            Assert.NotEqual("01.00.2017010100", versions.Single(v => v.IsActive).Version);
        }

        [Fact]
        public void Search_FindsTaskCommentAndLaborEntryOfAStoredWorkOrder()
        {
            // Merged into the test app's resources before Search builds its formatted results.
            Application.Current.Resources.MergedDictionaries.Add(new Ixrolia.Xamarin.Resources());
            Start();
            DbManager.SaveWithChildren(FromServer());
            var workOrder = DbManager.RetrieveAllWorkOrders().Single();

            // The match ignores case: "WHITF" finds the labor entry's employee name. The spans of
            // each result are joined so the results can be compared as plain text.
            var matches = workOrder.Search("WHITF").Concat(workOrder.Search("stuck"))
                .Select(formattedString => string.Concat(formattedString.Spans.Select(span => span.Text)));

            Assert.Equal(new[] { "Time Entry: Employee: Dana Whitfield", "Comment: Valve stuck open" }, matches);
            // A search with no match returns null, not an empty result.
            Assert.Null(workOrder.Search("gasket"));
        }

        /// <summary>
        /// Gives the tests a current Application, which the search test reaches through
        /// Application.Current.
        /// </summary>
        public DbManagerTests()
        {
            TestPlatform.Init();
        }

        /// <summary>
        /// Closes every connection that Start opened, then deletes the database file.
        /// </summary>
        public void Dispose()
        {
            foreach (var connection in _connections)
            {
                connection.Close();
            }
            File.Delete(_path);
        }
    }
}
