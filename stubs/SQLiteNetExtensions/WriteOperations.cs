// Stand-in for SQLiteNetExtensions' write extensions (package not served): writes rows together with
// the rows related to them, keeps the foreign keys and back-references on both sides in step, deletes
// with cascades.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class WriteOperations
    {
        /// <summary>
        /// Inserts or replaces the row and writes its relationship keys. With recursive, related
        /// objects whose relationship cascades inserts are inserted or replaced the same way.
        /// </summary>
        public static void InsertOrReplaceWithChildren(this SQLiteConnection conn, object element, bool recursive = false)
        {
            conn.RunInTransaction(() => conn.Write(element, recursive, false, new HashSet<object>(new ByReference())));
        }

        public static void InsertOrReplaceAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            conn.RunInTransaction(() =>
            {
                var written = new HashSet<object>(new ByReference());
                foreach (object element in elements)
                {
                    conn.Write(element, recursive, false, written);
                }
            });
        }

        /// <summary>
        /// Updates the row and its relationship keys; related rows are not written.
        /// </summary>
        public static void UpdateWithChildren(this SQLiteConnection conn, object element)
        {
            conn.RunInTransaction(() => conn.Write(element, false, true, new HashSet<object>(new ByReference())));
        }

        /// <summary>
        /// Deletes the row; with recursive, also the related objects it holds through relationships
        /// that cascade deletes, and theirs.
        /// </summary>
        public static void Delete(this SQLiteConnection conn, object element, bool recursive)
        {
            conn.RunInTransaction(() => conn.DeleteTree(element, recursive, new HashSet<object>(new ByReference())));
        }

        private static void Write(this SQLiteConnection conn, object element, bool recursive, bool update, HashSet<object> written)
        {
            if (element == null || !written.Add(element))
            {
                return;
            }
            Relationship[] relationships = Relationship.Of(element.GetType());

            // Rows this one names are written first, so their primary keys exist to be stored here.
            foreach (Relationship relationship in relationships.Where(r => r.OwnKey != null))
            {
                foreach (object related in relationship.Related(element))
                {
                    if (recursive && relationship.Cascades(CascadeOperation.CascadeInsert))
                    {
                        conn.Write(related, true, false, written);
                    }
                    relationship.Inverse?.SetValue(related, element);
                    object key = Keys.PrimaryKey(conn, related);
                    if (!Keys.IsNone(key))
                    {
                        relationship.OwnKey.SetValue(element, Keys.Convert(key, relationship.OwnKey.PropertyType));
                    }
                }
            }

            if (update)
            {
                conn.Update(element);
            }
            else
            {
                TableMapping mapping = conn.GetMapping(element.GetType());
                // A new row with an auto-increment key is inserted, so SQLite numbers it.
                if (mapping.PK != null && mapping.PK.IsAutoInc && Keys.IsNone(mapping.PK.GetValue(element)))
                {
                    conn.Insert(element);
                }
                else
                {
                    conn.InsertOrReplace(element);
                }
            }

            object primaryKey = Keys.PrimaryKey(conn, element);
            foreach (Relationship relationship in relationships.Where(r => r.TargetKey != null))
            {
                TableMapping targetMapping = conn.GetMapping(relationship.TargetType);
                string keyColumn = Keys.Column(targetMapping, relationship.TargetKey);
                object ownerKey = Keys.Convert(primaryKey, relationship.TargetKey.PropertyType);
                List<object> children = relationship.Related(element);
                foreach (object child in children)
                {
                    relationship.TargetKey.SetValue(child, ownerKey);
                    relationship.Inverse?.SetValue(child, element);
                    if (recursive && relationship.Cascades(CascadeOperation.CascadeInsert))
                    {
                        conn.Write(child, true, false, written);
                    }
                    else if (!Keys.IsNone(Keys.PrimaryKey(conn, child)))
                    {
                        conn.Execute(string.Format("update \"{0}\" set \"{1}\" = ? where \"{2}\" = ?", targetMapping.TableName, keyColumn, targetMapping.PK.Name),
                            ownerKey, Keys.PrimaryKey(conn, child));
                    }
                }

                // Rows that named this one but are no longer among its children lose the link.
                List<object> kept = children.Select(c => Keys.PrimaryKey(conn, c)).Where(k => !Keys.IsNone(k)).ToList();
                string sql = string.Format("update \"{0}\" set \"{1}\" = ? where \"{1}\" = ?", targetMapping.TableName, keyColumn);
                if (kept.Count > 0)
                {
                    sql += string.Format(" and \"{0}\" not in ({1})", targetMapping.PK.Name, string.Join(", ", kept.Select(k => "?")));
                }
                conn.Execute(sql, new[] { Keys.None(relationship.TargetKey.PropertyType), ownerKey }.Concat(kept).ToArray());
            }
        }

        private static void DeleteTree(this SQLiteConnection conn, object element, bool recursive, HashSet<object> deleted)
        {
            if (element == null || !deleted.Add(element))
            {
                return;
            }
            if (recursive)
            {
                foreach (Relationship relationship in Relationship.Of(element.GetType()).Where(r => r.Cascades(CascadeOperation.CascadeDelete)))
                {
                    foreach (object related in relationship.Related(element))
                    {
                        conn.DeleteTree(related, true, deleted);
                    }
                }
            }
            conn.Delete(element);
        }
    }
}
