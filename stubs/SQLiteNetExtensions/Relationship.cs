// Stand-in for SQLiteNetExtensions (package not served): how one relationship property of a class
// is keyed, worked out once per class from the attributes in Attributes.cs.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    internal sealed class Relationship
    {
        private static readonly ConcurrentDictionary<Type, Relationship[]> _byType = new ConcurrentDictionary<Type, Relationship[]>();

        public PropertyInfo Property { get; private set; }
        public RelationshipAttribute Attribute { get; private set; }
        public Type TargetType { get; private set; }
        public bool IsToMany { get; private set; }

        /// <summary>
        /// Key on the owner holding the related row's primary key (ManyToOne, OneToOne).
        /// </summary>
        public PropertyInfo OwnKey { get; private set; }

        /// <summary>
        /// Key on the related rows holding the owner's primary key (OneToMany, OneToOne keyed there).
        /// </summary>
        public PropertyInfo TargetKey { get; private set; }

        /// <summary>
        /// Property on the related row pointing back at the owner, set when rows are read or written.
        /// </summary>
        public PropertyInfo Inverse { get; private set; }

        public bool Cascades(CascadeOperation operation)
        {
            return (Attribute.CascadeOperations & operation) == operation;
        }

        /// <summary>
        /// The related objects currently held by the owner's property.
        /// </summary>
        public List<object> Related(object owner)
        {
            object value = Property.GetValue(owner);
            if (IsToMany)
            {
                return value == null ? new List<object>() : ((IEnumerable)value).Cast<object>().Where(o => o != null).ToList();
            }
            return value == null ? new List<object>() : new List<object> { value };
        }

        public static Relationship[] Of(Type type)
        {
            return _byType.GetOrAdd(type, Build);
        }

        private static Relationship[] Build(Type type)
        {
            var relationships = new List<Relationship>();
            foreach (PropertyInfo property in Properties(type))
            {
                var attribute = property.GetCustomAttribute<RelationshipAttribute>(true);
                if (attribute == null)
                {
                    continue;
                }

                var relationship = new Relationship { Property = property, Attribute = attribute };
                if (attribute is OneToManyAttribute)
                {
                    relationship.IsToMany = true;
                    relationship.TargetType = ElementType(property.PropertyType);
                    relationship.TargetKey = Named(relationship.TargetType, attribute.InverseForeignKey) ?? KeyTo(relationship.TargetType, type);
                }
                else
                {
                    relationship.TargetType = property.PropertyType;
                    relationship.OwnKey = Named(type, attribute.ForeignKey) ?? KeyTo(type, relationship.TargetType);
                    if (relationship.OwnKey == null && attribute is OneToOneAttribute)
                    {
                        relationship.TargetKey = KeyTo(relationship.TargetType, type);
                    }
                }

                if (!(attribute is ManyToOneAttribute))
                {
                    relationship.Inverse = Named(relationship.TargetType, attribute.InverseProperty)
                        ?? Properties(relationship.TargetType).FirstOrDefault(p => p.PropertyType.IsAssignableFrom(type)
                            && (p.IsDefined(typeof(ManyToOneAttribute), true) || p.IsDefined(typeof(OneToOneAttribute), true)));
                }

                if (relationship.OwnKey == null && relationship.TargetKey == null)
                {
                    throw new InvalidOperationException(string.Format("{0}.{1}: no foreign key to or from {2}", type.Name, property.Name, relationship.TargetType.Name));
                }
                relationships.Add(relationship);
            }
            return relationships.ToArray();
        }

        /// <summary>
        /// Public instance properties; a property hidden with "new" counts once, as declared last.
        /// </summary>
        private static IEnumerable<PropertyInfo> Properties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).GroupBy(p => p.Name).Select(g => g.First());
        }

        private static PropertyInfo Named(Type type, string name)
        {
            return name == null ? null : Properties(type).FirstOrDefault(p => p.Name == name);
        }

        private static PropertyInfo KeyTo(Type type, Type referencedType)
        {
            return Properties(type).FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>(true) is ForeignKeyAttribute key
                && key.ForeignType.IsAssignableFrom(referencedType));
        }

        private static Type ElementType(Type collectionType)
        {
            if (collectionType.IsArray)
            {
                return collectionType.GetElementType();
            }
            return new[] { collectionType }.Concat(collectionType.GetInterfaces())
                .First(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .GetGenericArguments()[0];
        }
    }

    /// <summary>
    /// Key helpers shared by the read and write operations.
    /// </summary>
    internal static class Keys
    {
        public static object PrimaryKey(SQLiteConnection conn, object element)
        {
            TableMapping mapping = conn.GetMapping(element.GetType());
            return mapping.PK == null ? null : mapping.PK.GetValue(element);
        }

        /// <summary>
        /// Null, "" and 0 name no row.
        /// </summary>
        public static bool IsNone(object key)
        {
            return key == null || (key is string text && text.Length == 0) || (key is int number && number == 0) || (key is long longNumber && longNumber == 0);
        }

        public static object Convert(object key, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            return key == null ? null : System.Convert.ChangeType(key, underlying);
        }

        /// <summary>
        /// What a key column holds when it names no row.
        /// </summary>
        public static object None(Type type)
        {
            return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        }

        public static string Column(TableMapping mapping, PropertyInfo property)
        {
            TableMapping.Column column = mapping.FindColumnWithPropertyName(property.Name);
            if (column == null)
            {
                throw new InvalidOperationException(string.Format("{0}.{1} is not a column", mapping.TableName, property.Name));
            }
            return column.Name;
        }

        /// <summary>
        /// Identifies a row across one operation, so each row is one object and is handled once.
        /// </summary>
        public static string CacheKey(TableMapping mapping, object key)
        {
            return mapping.MappedType.FullName + "|" + key;
        }
    }

    /// <summary>
    /// Compares objects by reference, whatever Equals the models define.
    /// </summary>
    internal sealed class ByReference : IEqualityComparer<object>
    {
        public new bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(object obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
