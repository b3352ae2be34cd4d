namespace FieldSheet.Interfaces
{
    /// <summary>
    /// Interface for assigning a work order
    /// </summary>
    public interface IAssignee
    {
        /// <summary>
        /// Gets or sets the unique id of the assignee. This is the id on the server side, not on the local database side.
        /// </summary>
        /// <value>
        /// The Id of the crew (or anything else that can be assigned to a work order).
        /// </value>
        int Id { get; set; }

        /// <summary>
        /// Gets value of the assignee in a user-readable string.
        /// </summary>
        /// <returns>
        /// The string description of the thing assigned.
        /// </returns>
        string ToAssigneeDescription();
    }
}
