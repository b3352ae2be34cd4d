// Stand-in for SQLiteNetExtensions' relationship attributes (package not served). They derive from
// sqlite-net's attributes, so sqlite-net indexes foreign keys and maps no column for a relationship.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    /// <summary>
    /// Which operations follow a relationship to the related rows.
    /// </summary>
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 2,
        CascadeInsert = 4,
        CascadeDelete = 8,
        All = CascadeRead | CascadeInsert | CascadeDelete
    }

    /// <summary>
    /// Marks a column holding the primary key of a row of <see cref="ForeignType"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; private set; }
    }

    /// <summary>
    /// Base of the relationship attributes: the property is not a column, it is filled from and
    /// written to the related table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        protected RelationshipAttribute(string foreignKey, string inverseForeignKey, string inverseProperty, CascadeOperation cascadeOperations)
        {
            ForeignKey = foreignKey;
            InverseForeignKey = inverseForeignKey;
            InverseProperty = inverseProperty;
            CascadeOperations = cascadeOperations;
        }

        /// <summary>
        /// Name of the key property on this class; null means the one marked for the related type.
        /// </summary>
        public string ForeignKey { get; private set; }

        /// <summary>
        /// Name of the key property on the related class; null means the one marked for this type.
        /// </summary>
        public string InverseForeignKey { get; private set; }

        /// <summary>
        /// Name of the property on the related class pointing back; null means found by type.
        /// </summary>
        public string InverseProperty { get; private set; }

        public CascadeOperation CascadeOperations { get; set; }
    }

    /// <summary>
    /// A list of rows of the element type whose foreign key holds this row's primary key.
    /// </summary>
    public class OneToManyAttribute : RelationshipAttribute
    {
        public OneToManyAttribute(string inverseForeignKey = null, string inverseProperty = null, CascadeOperation cascadeOperations = CascadeOperation.None)
            : base(null, inverseForeignKey, inverseProperty, cascadeOperations)
        {
        }
    }

    /// <summary>
    /// The row named by a foreign key on this class.
    /// </summary>
    public class ManyToOneAttribute : RelationshipAttribute
    {
        public ManyToOneAttribute(string foreignKey = null, string inverseProperty = null, CascadeOperation cascadeOperations = CascadeOperation.None)
            : base(foreignKey, null, inverseProperty, cascadeOperations)
        {
        }
    }

    /// <summary>
    /// One related row, keyed either by a foreign key on this class or by one on the related class.
    /// </summary>
    public class OneToOneAttribute : RelationshipAttribute
    {
        public OneToOneAttribute(string foreignKey = null, string inverseProperty = null, CascadeOperation cascadeOperations = CascadeOperation.None)
            : base(foreignKey, null, inverseProperty, cascadeOperations)
        {
        }
    }
}
