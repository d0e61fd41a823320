/*
 * Maps ADO.NET query results onto model objects by reflection and builds column lists for SQL
 * text. A table is turned into a list by mapping each row in turn. A row is mapped by creating a
 * new T and, for each column, setting every writable public instance property whose name equals
 * the column name, ignoring case. InitModel converts each value, handling database nulls, nullable
 * types and numeric width differences such as a long cell on an int property. Both table overloads
 * return null instead of an empty list when there are no rows, so callers must check for null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;

namespace SaveData
{
    /// <summary>
    /// 数据库辅助类
    /// </summary>
    public static class DbCommon
    {
        /// <summary>
        /// 某个表的查询结果转换成对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataTable"></param>
        /// <param name="columns">列表，可以指定列表，这样反射效率高些。</param>
        /// <returns></returns>
        public static List<T> ToModel<T>(this DataTable dataTable, string[] columns) where T : new()
        {
            // A null table and a table with no rows both give null.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                List<T> list = new List<T>();
                foreach (DataRow row in dataTable.Rows)
                {
                    // Each row is mapped on its own; a row that cannot be converted throws, and no
                    // partial list is returned.
                    T model = row.ToModel<T>();
                    list.Add(model);
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// 某个表的查询结果转换成对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        public static List<T> ToModel<T>(this DataTable dataTable) where T : new()
        {
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                List<T> list = new List<T>();
                foreach (DataRow row in dataTable.Rows)
                {
                    T Model = row.ToModel<T>();
                    list.Add(Model);
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// 将某一行数据转换成对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T ToModel<T>(this DataRow row) where T : new()
        {
            // A null row gives default(T), which for a class is null, not a new object.
            if (row == null)
            {
                return default(T);
            }
            T model = new T();
            // Mapping is driven by the row's columns: a property with no matching column keeps the
            // value the constructor gave it, and a column with no matching property is ignored.
            DataColumnCollection columns = row.Table.Columns;
            Type modelType = model.GetType();
            //每个列名
            foreach (DataColumn column in columns)
            {
                string columnName = column.ColumnName;
                //得到model的所有属性。
                var properties = modelType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (var property in properties)
                {
                    //判断此属性是否有Setter   
                    if (!property.CanWrite)
                    {
                        continue;
                    }
                    //忽略大小写
                    if (columnName.ToUpper() == property.Name.ToUpper())
                    {
                        //判断此属性是否有Setter   
                        if (!property.CanWrite)
                        {
                            continue;
                        }
                        InitModel(row, model, property);
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// Picks a conversion by the property's type and reads the cell by the property's name; the
        /// first case that applies sets the value and returns.
        /// </summary>
        private static void InitModel<T>(DataRow row, T model, PropertyInfo property) where T : new()
        {
            // 指定类型
            var PropertyType = property.PropertyType;

            //Nullable<T>（可null类型）(https://msdn.microsoft.com/zh-cn/library/b3h38hb0(v=vs.110).aspx)
            //判断(絕對型態)是否相等
            //判断一个类型T 是可空值类型（思路可以判断T是否为Nullable<>类型）
            if (PropertyType.IsGenericType && PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // A database null becomes null on the nullable property.
                if (row[property.Name] == DBNull.Value)
                {
                    property.SetValue(model, null, null);
                    return;
                }
                else
                {
                    // The value is converted to the property's underlying type, so a long cell
                    // sets an int? property.
                    Type underlyingType = Nullable.GetUnderlyingType(PropertyType);
                    var value = Convert.ChangeType(row[property.Name], underlyingType, null);
                    property.SetValue(model, value, null);
                    return;
                }
            }


            // 判断一个类型是否为泛型类型
            if (PropertyType.IsGenericType)
            {
                // Other generic property types get the raw cell value with no conversion and no
                // DBNull check, so the cell must already be assignable to the property's type.
                property.SetValue(model, row.ItemArray[row.Table.Columns.IndexOf(property.Name)], null);
                return;
            }

            // Database nulls are set as null, which suits string properties such as the text
            // fields of the models.
            if (row[property.Name] == DBNull.Value)
            {
                property.SetValue(model, null, null);
                return;
            }
            // A cell on a primitive property is converted to the property type, so a long cell
            // sets an int property. Other cells must be assignable to the property type.
            property.SetValue(model, PropertyType.IsPrimitive ? Convert.ChangeType(row[property.Name], PropertyType) : row[property.Name], null);
        }

        /// <summary>
        /// 表列组合
        /// </summary>
        /// <param name="columns">列表</param>
        /// <param name="tableAlias"></param>
        /// <returns></returns>
        public static StringBuilder ToOracleColumnBuilder(this string[] columns, string tableAlias = "A")
        {
            // A null or empty column list gives null, not an empty builder, so a caller must test
            // for null before appending the result.
            if (columns == null || columns.Length == 0)
            {
                return null;
            }
            // Each name is upper-cased and aliased to itself. Example: {"uid","conn"} with alias
            // "A" gives "A.UID UID,A.CONN CONN".
            Func<string, string> qualifyColumn = column => tableAlias + "." + column.ToUpper() + " " + column.ToUpper();
            StringBuilder columnBuilder = new StringBuilder();

            for (int i = 0; i < columns.Length; i++)
            {
                if (i == 0)
                {
                    columnBuilder.Append(qualifyColumn(columns[i]));
                }
                else
                {
                    columnBuilder.Append("," + (qualifyColumn(columns[i])));
                }
            }
            return columnBuilder;
        }
    }
}
