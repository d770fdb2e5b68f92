/*
 * Every operation goes through Run. Run takes a lock and opens a new connection. If the file did
 * not exist, it builds the tables from the schema resource. It then hands one command to the work.
 * Query maps each result column onto the public field of the same name, Update writes fields back
 * by UID, and Execute runs raw SQL; all three bind values as parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace Jalrinor.Datas.Sqlites
{
    /// <summary>
    /// A small ORM over one database file: a table per class, a column per public field, the
    /// field UID the key. The file is made from the schema resource whenever it is absent.
    /// </summary>
    public class Sqlite
    {
        private readonly string path;
        private readonly string schema;
        private readonly object sync = new object();

        protected Sqlite(string path, string schema)
        {
            this.path = path;
            this.schema = schema;
        }

        /// <summary>
        /// Writes T's public fields to the row with the same UID, in the table of the item's own
        /// class; a subclass's other fields stay as saved.
        /// </summary>
        public void Update<T>(T item)
        {
            // Fields come from T, but the table comes from the item's runtime class: Update<Boxer>
            // on a Player writes only Boxer's columns, in the Player table.
            FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
            string set = string.Join(",", fields.Select(field => field.Name + "=@" + field.Name));
            Run(command =>
            {
                command.CommandText = "UPDATE " + item.GetType().Name + " SET " + set + " WHERE UID=@UID";
                foreach (FieldInfo field in fields)
                {
                    object value = field.GetValue(item);
                    // Enums are stored as their integer value, and null as SQL NULL.
                    command.Parameters.AddWithValue("@" + field.Name, value is Enum ? (int)value : value ?? DBNull.Value);
                }
                return command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// The rows of T's table that match the condition, whose values are @p0, @p1...
        /// </summary>
        protected List<T> Query<T>(string condition, params object[] values) where T : new()
        {
            return Run(command =>
            {
                // Rows come back in rowid order. With the condition "UID=@p0" and the value "-1",
                // only the row keyed -1 is read.
                command.CommandText = "SELECT * FROM " + typeof(T).Name + (condition == null ? "" : " WHERE " + condition) + " ORDER BY rowid";
                AddValues(command, values);
                List<T> rows = new List<T>();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        T row = new T();
                        for (int column = 0; column < reader.FieldCount; column++)
                        {
                            // A column with no public field of its name, or with a NULL value, is
                            // skipped, and that field keeps its default.
                            FieldInfo field = typeof(T).GetField(reader.GetName(column));
                            object value = reader.GetValue(column);
                            if (field != null && value != DBNull.Value)
                            {
                                Type type = field.FieldType;
                                // SQLite returns integers as 64-bit. ChangeType narrows them to
                                // the field's type, and enums are rebuilt from their integer.
                                field.SetValue(row, type.IsEnum ? Enum.ToObject(type, Convert.ToInt32(value)) : Convert.ChangeType(value, type));
                            }
                        }
                        rows.Add(row);
                    }
                }
                return rows;
            });
        }

        protected int Execute(string sql, params object[] values)
        {
            return Run(command =>
            {
                command.CommandText = sql;
                AddValues(command, values);
                return command.ExecuteNonQuery();
            });
        }

        private static void AddValues(SqliteCommand command, object[] values)
        {
            for (int index = 0; index < values.Length; index++)
            {
                // Values are named by position: the first is @p0, the second @p1.
                command.Parameters.AddWithValue("@p" + index, values[index]);
            }
        }

        private TResult Run<TResult>(Func<SqliteCommand, TResult> work)
        {
            // The lock makes calls on one instance run one at a time; a call from another thread
            // waits for the one in progress.
            lock (sync)
            {
                // This is checked before opening, because opening the connection creates an empty
                // file and the schema step would then be skipped.
                bool fresh = !File.Exists(path);
                if (fresh)
                {
                    // SQLite creates the file but not the folders above it.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                }
                // With pooling off, the file is released after each call instead of being held
                // open by a pool.
                using (SqliteConnection connection = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
                {
                    connection.Open();
                    if (fresh)
                    {
                        using (SqliteCommand create = connection.CreateCommand())
                        {
                            create.CommandText = ((TextAsset)Resources.Load(schema)).text;
                            create.ExecuteNonQuery();
                        }
                    }
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        return work(command);
                    }
                }
            }
        }
    }
}
