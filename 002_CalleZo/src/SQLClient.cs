using System;
using System.Collections.Generic;

namespace CalleZo
{
    /// <summary>
    /// Typed access to the local table of T, made on first use.
    /// </summary>
    public class SQLClient<T> where T : new()
    {
        private static SQLClient<T> _instance;

        private SQLClient()
        {
            DataBase.Instance.Conn.CreateTable<T>();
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

        public List<T> GetAll()
        {
            return DataBase.Instance.Conn.Table<T>().ToList();
        }

        public T GetById(object id)
        {
            return DataBase.Instance.Conn.Find<T>(id);
        }

        public int DeleteById(object id)
        {
            return DataBase.Instance.Conn.Delete<T>(id);
        }

        public int Update(T item)
        {
            return DataBase.Instance.Conn.Update(item);
        }

        public int Insert(T item)
        {
            return DataBase.Instance.Conn.Insert(item);
        }

        public int InsertOrReplace(T item)
        {
            return DataBase.Instance.Conn.InsertOrReplace(item);
        }

        public int InsertAll(IEnumerable<T> items)
        {
            return DataBase.Instance.Conn.InsertAll(items);
        }

        public int InsertOrReplaceAll(IEnumerable<T> items)
        {
            int count = 0;
            foreach (var item in items)
                count += DataBase.Instance.Conn.InsertOrReplace(item);
            return count;
        }

        public int DeleteAll()
        {
            return DataBase.Instance.Conn.DeleteAll<T>();
        }
    }
}
