// Stand-in for SQLiteNetExtensions' read extensions (package not served): reads rows together with
// the rows related to them through the relationship attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        /// <summary>
        /// Reads the rows of T that match the filter (all rows when null) and fills their
        /// relationship properties. Without recursive only the first level is read; with it, rows
        /// reached through relationships that cascade reads get their own related rows too. Each
        /// row is read as one object, so a child's back-reference is its loaded parent.
        /// </summary>
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            TableQuery<T> query = conn.Table<T>();
            List<T> elements = (filter == null ? query : query.Where(filter)).ToList();

            var loaded = new Dictionary<string, object>();
            TableMapping mapping = conn.GetMapping(typeof(T));
            if (mapping.PK != null)
            {
                foreach (T element in elements)
                {
                    loaded[Keys.CacheKey(mapping, mapping.PK.GetValue(element))] = element;
                }
            }
            foreach (T element in elements)
            {
                conn.LoadChildren(element, recursive, loaded);
            }
            return elements;
        }

        private static void LoadChildren(this SQLiteConnection conn, object element, bool recursive, Dictionary<string, object> loaded)
        {
            foreach (Relationship relationship in Relationship.Of(element.GetType()))
            {
                TableMapping targetMapping = conn.GetMapping(relationship.TargetType);
                if (relationship.IsToMany)
                {
                    IList collection = NewCollection(relationship.Property.PropertyType, relationship.TargetType);
                    foreach (object row in conn.RowsNaming(targetMapping, relationship.TargetKey, element))
                    {
                        collection.Add(conn.Resolve(row, relationship, element, recursive, loaded));
                    }
                    relationship.Property.SetValue(element, collection);
                    continue;
                }

                object related;
                if (relationship.OwnKey != null)
                {
                    object key = relationship.OwnKey.GetValue(element);
                    if (Keys.IsNone(key))
                    {
                        continue;
                    }
                    if (!loaded.TryGetValue(Keys.CacheKey(targetMapping, key), out related))
                    {
                        related = conn.Find(key, targetMapping);
                    }
                }
                else
                {
                    related = conn.RowsNaming(targetMapping, relationship.TargetKey, element).FirstOrDefault();
                }

                // A missing row leaves the property as the model's constructor set it.
                if (related != null)
                {
                    relationship.Property.SetValue(element, conn.Resolve(related, relationship, element, recursive, loaded));
                }
            }
        }

        /// <summary>
        /// Rows of the target table whose key column holds the owner's primary key.
        /// </summary>
        private static List<object> RowsNaming(this SQLiteConnection conn, TableMapping targetMapping, System.Reflection.PropertyInfo targetKey, object owner)
        {
            string sql = string.Format("select * from \"{0}\" where \"{1}\" = ?", targetMapping.TableName, Keys.Column(targetMapping, targetKey));
            return conn.Query(targetMapping, sql, Keys.PrimaryKey(conn, owner));
        }

        /// <summary>
        /// Returns the one object for this row (the one already read, if any), reading its own
        /// relationships the first time when the read cascades, and points it back at the owner.
        /// </summary>
        private static object Resolve(this SQLiteConnection conn, object row, Relationship relationship, object owner, bool recursive, Dictionary<string, object> loaded)
        {
            TableMapping mapping = conn.GetMapping(row.GetType());
            string cacheKey = mapping.PK == null ? null : Keys.CacheKey(mapping, mapping.PK.GetValue(row));
            if (cacheKey != null && loaded.TryGetValue(cacheKey, out object existing))
            {
                row = existing;
            }
            else
            {
                if (cacheKey != null)
                {
                    loaded[cacheKey] = row;
                }
                if (recursive && relationship.Cascades(CascadeOperation.CascadeRead))
                {
                    conn.LoadChildren(row, true, loaded);
                }
            }

            if (relationship.Inverse != null)
            {
                relationship.Inverse.SetValue(row, owner);
            }
            return row;
        }

        private static IList NewCollection(Type propertyType, Type elementType)
        {
            if (propertyType.IsInterface || propertyType.IsArray)
            {
                return (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            }
            return (IList)Activator.CreateInstance(propertyType);
        }
    }
}
