using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using SQLite;

namespace CalleZo
{
    /// <summary>
    /// Typed access to the local rows of T, made on first use. A model of plain values has a table
    /// of its own; a model that holds other models (a post's author, its images) is kept as JSON,
    /// one row per item, found by its id.
    /// </summary>
    public class SQLClient<T> where T : new()
    {
        /// <summary>
        /// One instance per T, since a generic class has separate static fields for each type
        /// argument.
        /// </summary>
        private static SQLClient<T> _instance;
        /// <summary>
        /// Set once; every method branches on it: T's own table when true, StoredRow JSON rows when
        /// false.
        /// </summary>
        private readonly bool plain;
        /// <summary>
        /// Null when no property qualifies; KeyOf then falls back to a fresh Guid.
        /// </summary>
        private readonly PropertyInfo key;

        private SQLClient()
        {
            var properties = typeof(T).GetProperties().Where(p => p.GetCustomAttribute<IgnoreAttribute>() == null).ToList();
            // One list or model property sends all of T to StoredRow; a T with no properties
            // counts as plain.
            plain = properties.All(p => IsPlain(p.PropertyType));
            // Key order: a [PrimaryKey] property, then type name plus "Id" in any case, then "Id";
            // Post stops at PostId, Users falls to Id.
            key = properties.FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null)
                ?? properties.FirstOrDefault(p => string.Equals(p.Name, typeof(T).Name + "Id", StringComparison.OrdinalIgnoreCase))
                ?? properties.FirstOrDefault(p => p.Name == "Id");
            // Runs on the first Instance read, so DataBase.Instance.Conn must be ready by then.
            if (plain)
                DataBase.Instance.Conn.CreateTable<T>();
            else
                DataBase.Instance.Conn.CreateTable<StoredRow>();
        }

        private static bool IsPlain(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal) || type == typeof(Guid);
        }

        public static SQLClient<T> Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SQLClient<T>();
                return _instance;
            }
        }

        /// <summary>
        /// Post 42 gives "Post:42".
        /// </summary>
        private static string RowKey(object id) => typeof(T).Name + ":" + id;

        /// <summary>
        /// Ids passed to GetById or DeleteById must stringify like this key; with no key or a null
        /// value each save gets an unfindable new Guid row.
        /// </summary>
        private string KeyOf(T item) => RowKey(key?.GetValue(item)?.ToString() ?? Guid.NewGuid().ToString("N"));

        private StoredRow RowOf(T item) => new StoredRow { Key = KeyOf(item), Type = typeof(T).Name, Json = JsonConvert.SerializeObject(item) };

        public List<T> GetAll()
        {
            if (plain)
                return DataBase.Instance.Conn.Table<T>().ToList();
            return DataBase.Instance.Conn.Query<StoredRow>("SELECT * FROM StoredRow WHERE Type = ?", typeof(T).Name)
                .Select(r => JsonConvert.DeserializeObject<T>(r.Json)).ToList();
        }

        public T GetById(object id)
        {
            if (plain)
                return DataBase.Instance.Conn.Find<T>(id);
            var row = DataBase.Instance.Conn.Find<StoredRow>(RowKey(id));
            // A missing row gives default(T), null for a class.
            return row == null ? default(T) : JsonConvert.DeserializeObject<T>(row.Json);
        }

        public int DeleteById(object id)
        {
            if (plain)
                return DataBase.Instance.Conn.Delete<T>(id);
            return DataBase.Instance.Conn.Delete<StoredRow>(RowKey(id));
        }

        public int Update(T item)
        {
            // Non-plain Update only rewrites an existing row with the same key; with none it
            // writes nothing and returns 0.
            return plain ? DataBase.Instance.Conn.Update(item) : DataBase.Instance.Conn.Update(RowOf(item));
        }

        public int Insert(T item)
        {
            // Non-plain Insert replaces a row with the same key, where a plain Insert would fail
            // on a taken primary key.
            return plain ? DataBase.Instance.Conn.Insert(item) : DataBase.Instance.Conn.InsertOrReplace(RowOf(item));
        }

        public int InsertOrReplace(T item)
        {
            return plain ? DataBase.Instance.Conn.InsertOrReplace(item) : DataBase.Instance.Conn.InsertOrReplace(RowOf(item));
        }

        public int InsertAll(IEnumerable<T> items)
        {
            return plain ? DataBase.Instance.Conn.InsertAll(items) : items.Sum(InsertOrReplace);
        }

        public int InsertOrReplaceAll(IEnumerable<T> items)
        {
            // Always row by row, even for plain T, so existing keys are replaced, not rejected.
            return items.Sum(InsertOrReplace);
        }

        public int DeleteAll()
        {
            if (plain)
                return DataBase.Instance.Conn.DeleteAll<T>();
            // Removes only this type's rows from the shared StoredRow table.
            return DataBase.Instance.Conn.Execute("DELETE FROM StoredRow WHERE Type = ?", typeof(T).Name);
        }

        /// <summary>
        /// Replaces the local rows with the list of a successful answer; any other answer leaves them.
        /// </summary>
        public void ReplaceAll(JResponse response)
        {
            // A null response, error status or empty Result deletes nothing, so the last local
            // copy stays.
            if (response != null && response.Status == StatusType.Success && response.Result != null)
            {
                // Clearing first drops items the server no longer returns.
                DeleteAll();
                InsertAll(response.Result.ToString().Deserialize<List<T>>());
            }
        }
    }

    /// <summary>
    /// One item of a model kept as JSON.
    /// </summary>
    public class StoredRow
    {
        [PrimaryKey]
        public string Key { get; set; }

        [Indexed]
        public string Type { get; set; }

        public string Json { get; set; }
    }
}
