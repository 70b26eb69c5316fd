/*
 * Builds plain SQL text for DELETE, UPDATE, INSERT and SELECT against SQL Server and runs it on
 * one SqlConnection that the constructor opens at once. Callers set the target table and select
 * options through write-only properties, then call DbParameterAdd and DbConditionAdd to grow the
 * SET, INSERT and WHERE fragments. After that they call one Execute method, which joins the
 * fragments into the SqlSentence text. Typed overloads add named parameters to the shared
 * SqlCommand. Fragments and parameters build up across calls until Reset clears them, so Reset
 * goes between unrelated statements and Close goes at the end.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
namespace Prirolor.DataHandle.SqlClient
{
    /// <summary>
    /// DataHandle
    /// 数据操作功能类，主要包括直接SQL语句的数据操作
    /// </summary>
    public class DataHandle
    {
        /// <summary>
        /// 目标表名，表实例对象名
        /// </summary>
        public string TargetTableName
        {
            // The name is placed unchanged after FROM, INTO, UPDATE or DELETE FROM, so it may
            // carry a schema or alias; every Execute method except ExecuteSqlSentence throws while
            // it is still empty.
            set { TargetTable = value;}
        }

        /// <summary>
        /// 查询记录的行数，大于0时以TOP限制返回的行数
        /// </summary>
        public int DbSelectRecordCount
        {
            // Only values above 0 add "TOP n" to the SELECT built by ExecuteField, ExecuteDataSet,
            // ExecuteDataTable and ExecuteReader; 0 or a negative value leaves the row count
            // unlimited.
            set { DbRecordCount = value; }
        }

        /// <summary>
        /// 记录字段，如：@"UserName,Password,LoginType,Power"，要返回的字段
        /// </summary>
        public string DbSelectRecordFields
        {
            // Placed as-is between SELECT and FROM; ExecuteRecordCount and ExecuteField need a
            // single name here, because they also use it as the column alias or the column to read
            // back.
            set { DbRecordFields = value; } 
        }

        /// <summary>
        /// 数组行下标，如：@"UserName,Password,LoginType,Power"，排序的列名字段
        /// </summary>
        public string DbSelectArrayFields
        {
            // When not empty, this is appended as " ORDER BY " plus the text, so a value such as
            // "UserName DESC" is allowed.
            set { DbArrayFields = value; }
        }

        #region 类公共变量

        //目的表或视图的名称
        private string TargetTable = ""; 
        //SqlUpdateField, 需更新的字段。eg: Username = '...', LoginType = '1'
        private string SqlUpdateField = "";
        //SqlCondition, where条件
        private string SqlCondition = "";
        //SqlSelectFields, 需检索返回的字段列表。eg:"UserName, Password, LoginType, Power"
        private string DbRecordFields = "*"; 
        //DbRecordArray, 查询字段数组, 用于[ORDER BY]数据行排序设置
        private string DbArrayFields = ""; 
        //SqlInsertFields, 插入字段，数值名。eg: Username, LoginType
        private string SqlInsertFields = "";
        //SqlInsertValues, 插入字段值。eg: '...','1'
        private string SqlInsertValues = "";

        private int DbRecordCount = 0;  //查询记录的行数
        /// <summary>
        /// Holds the last statement built by an Execute method; it is overwritten on each call and
        /// is never read back by this class.
        /// </summary>
        private string SqlSentence;     //SQL语句
        private SqlConnection conn;     //数据库连接对象
        private SqlCommand cmd;         //数据指令对象
        /// <summary>
        /// Points at cmd.Parameters, so adding to or clearing it changes the parameters sent with
        /// every later statement.
        /// </summary>
        private SqlParameterCollection opc; //参数指令对象集
        /// <summary>
        /// Kept as a field so that Reset, Close and the ExecuteField error path can close a reader
        /// left open.
        /// </summary>
        private SqlDataReader dr;       //DataReader访问对象

        #endregion

        #region 类Public方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataHandle() 
        {
            try
            {
                cmd = new SqlCommand();
                // Reads the connection string named "Prirolor.DataHandle.SqlClient" from the
                // configuration and opens the connection now, so a missing entry or an unreachable
                // server fails during construction.
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["Prirolor.DataHandle.SqlClient"].ConnectionString);
                opc = cmd.Parameters;
                if (conn.State == ConnectionState.Closed) conn.Open();
            }
            catch (Exception printError)
            {
                // Each catch in this class throws a new plain Exception whose message is the full
                // ToString text of the original: its type, message and stack trace. The original
                // is not attached as the inner exception.
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 带数据库连接串参数的构造函数
        /// </summary>
        /// <param name="DbConnString">数据库连接串</param>
        public DataHandle(string DbConnString)
        {
            try
            {
                cmd = new SqlCommand();
                // Same setup as the parameterless constructor, but it uses the given connection
                // string.
                conn = new SqlConnection(DbConnString);
                opc = cmd.Parameters;
                if (conn.State == ConnectionState.Closed) conn.Open();
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 重置参数
        /// </summary>
        public void Reset()
        {
            // Closes any open reader first. It then empties cmd.Parameters, so typed parameter
            // names restart at @p0, and restores every builder field to its default. The
            // connection stays open for the next statement.
            if (dr!=null && dr.IsClosed == false) dr.Close();
            opc.Clear();
            TargetTable = "";
            SqlUpdateField = "";
            SqlCondition = "";
            DbRecordCount = 0;
            DbRecordFields = "*";
            DbArrayFields = "";
            SqlInsertFields = "";
            SqlInsertValues = "";
        }

        /// <summary>
        /// 关闭数据联接
        /// </summary>
        public void Close()
        {
            if (dr != null && dr.IsClosed == false) dr.Close();
            // Closes the reader and then the connection. Builder fields and parameters are kept.
            if (conn.State.Equals(ConnectionState.Open) == true)
            {
                conn.Close();
            }
        }

        /// <summary>
        /// 增加操作字符串型参数
        /// </summary>
        /// <param name="Field">字段</param>
        /// <param name="Value">字段值</param>
        public void DbParameterAdd(string Field, string Value) 
        {
            try
            {
                // Value is copied raw into both the SET and VALUES lists, so string literals must
                // come with their own quotes. For example, ("UserName", "'a'") followed by
                // ("LoginType", 1) gives SET "UserName = 'a', LoginType = 1" and INSERT lists
                // "UserName, LoginType" / "'a', 1".
                if (Field.Trim() == "")
                    throw new Exception("DbParameterAdd(string Field, string Value)数据字段格式有问题！");
                //SqlUpdateField
                if (SqlUpdateField == "")
                    SqlUpdateField = Field + " = " + Value;
                else
                    SqlUpdateField += ", " + Field + " = " + Value;
                //SqlInsertFields
                if (SqlInsertFields == "")
                    SqlInsertFields = Field;
                else
                    SqlInsertFields += ", " + Field;
                //SqlInsertValues
                if (SqlInsertValues == "")
                    SqlInsertValues = Value;
                else
                    SqlInsertValues += ", " + Value;

            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }
        /// <summary>
        /// 增加操作数值型参数
        /// </summary>
        /// <param name="Field">字段</param>
        /// <param name="Value">字段值</param>
        public void DbParameterAdd(string Field, int Value) 
        {
            try
            {
                // Same as the string overload, but the integer is written as a numeric literal
                // with no quotes in both the SET and VALUES lists.
                if (Field.Trim() == "")
                    throw new Exception("DbParameterAdd(string Field, int Value)数据字段格式有问题！");
                //SqlUpdateField
                if (SqlUpdateField == "")
                    SqlUpdateField = Field + " = " + Value;
                else
                    SqlUpdateField += ", " + Field + " = " + Value;
                //SqlInsertFields
                if (SqlInsertFields == "")
                    SqlInsertFields = Field;
                else
                    SqlInsertFields += ", " + Field;
                //SqlInsertValues
                if (SqlInsertValues == "")
                    SqlInsertValues = Value.ToString();
                else
                    SqlInsertValues += ", " + Value;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 增加操作字符串型参数
        /// </summary>
        /// <param name="Field">字段</param>
        /// <param name="Value">字段值</param>
        /// <param name="dbtype">字段类型</param>
        public void DbParameterAdd(string Field, string Value, SqlDbType dbtype) 
        {
            try
            {
                if (Field.Trim() == "")
                    throw new Exception("DbParameterAdd(string Field, string Value)数据字段格式有问题！");
                // Because the name comes from opc.Count, typed calls to DbParameterAdd and
                // DbConditionAdd share one sequence. For example, ("Name", "x", NVarChar) followed
                // by DbConditionAdd("Id", 5, Int) gives "SET Name = @p0 WHERE Id= @p1".
                string Para = "@p" + opc.Count; //参数按序号命名：字段名可带表名，同一字段也可既更新又作条件
                opc.Add(Para, dbtype).Value = Value;
                // Each field goes into the SET list and into both INSERT lists, so the same calls
                // serve both ExecuteUpdate and ExecuteInsert.
                if (SqlUpdateField == "")
                    SqlUpdateField = string.Format(" {0} = {1} ", Field, Para);
                else
                    SqlUpdateField += string.Format(", {0} = {1} ", Field, Para);

                if (SqlInsertFields == "")
                    SqlInsertFields = Field;
                else
                    SqlInsertFields += ", " + Field;

                if (SqlInsertValues == "")
                    SqlInsertValues = Para;
                else
                    SqlInsertValues += ", " + Para;

            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 增加操作数值型参数
        /// </summary>
        /// <param name="Field">字段</param>
        /// <param name="Value">字段值</param>
        /// <param name="dbtype">字段类型</param>
        public void DbParameterAdd(string Field, int Value, SqlDbType dbtype) 
        {
            try
            {
                if (Field.Trim() == "")
                    throw new Exception("DbParameterAdd(string Field, int Value)数据字段格式有问题！");
                // Integer counterpart of the typed string overload; the value travels as a
                // parameter of the given SqlDbType instead of as text.
                string Para = "@p" + opc.Count; //参数按序号命名：字段名可带表名，同一字段也可既更新又作条件
                opc.Add(Para, dbtype).Value = Value;
                if (SqlUpdateField == "")
                    SqlUpdateField = string.Format(" {0} = {1} ", Field, Para);
                else
                    SqlUpdateField += string.Format(", {0} = {1} ", Field, Para);
                if (SqlInsertFields == "")
                    SqlInsertFields = Field;
                else
                    SqlInsertFields += ", " + Field;

                if (SqlInsertValues == "")
                    SqlInsertValues = Para;
                else
                    SqlInsertValues += ", " + Para;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 增加搜索条件字符串型参数
        /// </summary>
        /// <param name="Field">字段</param>
        /// <param name="Value">字段值</param>
        public void DbConditionAdd(string Field, string Value)
        {
            try
            {
                if (Field.Trim() == "")
                    throw new Exception("DbConditionAdd(string Field, string Value)数据字段为空或格式有问题！");
                // The first condition opens with WHERE and later ones are joined with AND; OR is
                // never produced. An empty Value makes Field the whole predicate, so ("Age > 18",
                // "") gives " WHERE Age > 18 ". Any other Value is spliced raw after "=".
                if (SqlCondition == "")
                {
                    SqlCondition = (Value == "") ?
                        string.Format(" WHERE {0} ", Field) :
                         string.Format(" WHERE {0} = {1} ", Field, Value);
                }
                else
                {
                    SqlCondition += (Value == "") ?
                         string.Format(" AND {0} ", Field) :
                        string.Format(" AND {0} = {1} ", Field, Value);
                }
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }

        }
        /// <summary>
        /// 增加搜索条件数字型参数
        /// </summary>
        /// <param name="Field">字段</param>
        /// <param name="Value">字段值</param>
        public void DbConditionAdd(string Field, int Value)
        {
            try
            {
                if (Field.Trim() == "")
                    throw new Exception("DbConditionAdd(string Field, int Value)数据字段为空或格式有问题！");
                if (SqlCondition == "")
                {
                    // The integer always turns into digits, so every call here adds "Field = n",
                    // for example " WHERE Id = 5 ".
                    SqlCondition = (Value.ToString() == "") ?
                        string.Format(" WHERE {0} ", Field) :
                        string.Format(" WHERE {0} = {1} ", Field, Value);
                }
                else
                {
                    SqlCondition += (Value.ToString() == "") ?
                        string.Format(" AND {0} ", Field) :
                        string.Format(" AND {0} = {1} ", Field, Value);
                }
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 增加搜索条件字符串型参数
        /// </summary>
        /// <param name="Field">字段</param>
        /// <param name="Value">字段值</param>
        /// <param name="dbtype">字段类型</param>
        public void DbConditionAdd(string Field, string Value, SqlDbType dbtype)
        {
            try
            {
                if (Field.Trim() == "")
                    throw new Exception("DbConditionAdd(string Field, string Value)数据字段为空或格式有问题！");
                string Para = "@p" + opc.Count;
                // The value travels as a parameter, so no quoting is needed. Its @p name follows
                // the same shared count as the typed DbParameterAdd overloads.
                opc.Add(Para, dbtype).Value = Value;

                // The AND form has no leading space, but each earlier fragment ends with a space,
                // which keeps the words apart.
                if (SqlCondition == "")
                    SqlCondition = string.Format(" WHERE {0}= {1} ", Field, Para);
                else
                    SqlCondition += string.Format("AND {0}= {1} ", Field, Para);
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 增加搜索条件数字型参数
        /// </summary>
        /// <param name="Field">字段</param>
        /// <param name="Value">字段值</param>
        /// <param name="dbtype">字段类型</param>
        public void DbConditionAdd(string Field, int Value, SqlDbType dbtype)
        {
            try
            {
                if (Field.Trim() == "")
                    throw new Exception("DbConditionAdd(string Field, int Value)数据字段为空或格式有问题！");
                string Para = "@p" + opc.Count;
                // Integer counterpart of the typed string condition: the predicate is "Field= @pN"
                // with the value sent as a parameter.
                opc.Add(Para, dbtype).Value = Value;

                if (SqlCondition == "")
                    SqlCondition = string.Format(" WHERE {0}= {1} ", Field, Para);
                else
                    SqlCondition += string.Format("AND {0}= {1} ", Field, Para);
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 直接执行Sql语句
        /// </summary>
        /// <param name="SqlSentences">Sql语句串</param>
        /// <returns>执行结果</returns>
        public int ExecuteSqlSentence(string SqlSentences)
        {
            try
            {
                // Runs the given text unchanged and returns ExecuteNonQuery's count of affected
                // rows. Any parameters already in cmd.Parameters are still sent, so the text may
                // refer to @p0 and the following names.
                if (SqlSentences == "")
                    throw new Exception("SqlSentences，Sql语句格式不正确!");
                cmd.Connection = conn;
                cmd.CommandText = SqlSentences;
                int r = cmd.ExecuteNonQuery();
                return r;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 执行Delete语句
        /// string SqlSentence = string.Format("DELETE FROM {0} {1}", TargetTable, SqlCondition);
        /// </summary>
        /// <returns>执行结果</returns>
        public int ExecuteDelete()
        {
            try
            {
                if (TargetTable == "")
                    throw new Exception("TargetTable目标操作数据表没有指定!");
                // With no condition added, the statement has no WHERE clause and acts on every row
                // of the table.
                SqlSentence = string.Format("DELETE FROM {0} {1}", TargetTable, SqlCondition);
                cmd.Connection = conn;
                cmd.CommandText = SqlSentence;
                int r = cmd.ExecuteNonQuery();
                return r;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 执行Update语句
        /// string SqlSentence = string.Format("UPDATE {0} SET {1} {2}", TargetTable, SqlUpdateField, SqlCondition);
        /// </summary>
        /// <returns>执行结果</returns>
        public int ExecuteUpdate()
        {
            try
            {
                if (TargetTable == "")
                    throw new Exception("TargetTable目标操作数据表没有指定!");
                if (SqlUpdateField == "")
                    throw new Exception("SqlUpdateField,Sql更新字段组合格式不正确!");
                // For example, table "Users", one DbParameterAdd("Name", "x", NVarChar) and
                // DbConditionAdd("Id", 5, Int) build "UPDATE Users SET  Name = @p0  WHERE Id= @p1
                // ", with the values taken from the two parameters.
                SqlSentence = string.Format("UPDATE {0} SET {1} {2}", TargetTable, SqlUpdateField, SqlCondition);
                cmd.Connection = conn;
                cmd.CommandText = SqlSentence;
                int r = cmd.ExecuteNonQuery();
                return r;

            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 执行Insert语句
        /// string SqlSentence = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", TargetTable, SqlInsertFields, SqlInsertValues);
        /// </summary>
        /// <returns>执行结果</returns>
        public int ExecuteInsert()
        {
            try
            {
                if (TargetTable == "")
                    throw new Exception("TargetTable目标操作数据表没有指定!");
                // The column and value lists come from the same DbParameterAdd calls in the same
                // order, so the two always line up position for position.
                SqlSentence = string.Format("INSERT INTO {0} ({1}) VALUES ({2})",
                    TargetTable, SqlInsertFields, SqlInsertValues);
                cmd.Connection = conn;
                cmd.CommandText = SqlSentence;
                int r = cmd.ExecuteNonQuery();
                return r;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 检查记录是否在数据库中存在
        /// string SqlSentence = string.Format("SELECT {0} FROM {1} {2}", DbRecordFields, TargetTable, SqlCondition);
        /// </summary>
        /// <returns>执行结果</returns>
        public bool ExecuteHasRows()
        {
            try
            {
                if (TargetTable == "")
                    throw new Exception("TargetTable目标操作数据表没有指定!");
                SqlSentence = string.Format("SELECT {0} FROM {1} {2}", DbRecordFields, TargetTable, SqlCondition);
                cmd.Connection = conn;
                cmd.CommandText = SqlSentence;
                // Only HasRows is read, and the reader is closed before returning so that it does
                // not hold the connection for the next command.
                dr = cmd.ExecuteReader();
                bool hasRows = dr.HasRows;
                dr.Close();
                return hasRows;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 执行记录统计查询
        /// string SqlSentence = string.Format("SELECT COUNT(*) AS {0} FROM {1} {2}", DbRecordFields, TargetTable, SqlCondition);
        /// </summary>
        /// <returns>执行结果</returns>
        public int ExecuteRecordCount()
        {
            try
            {
                int drecordCount=0;
                if (TargetTable == "")
                    throw new Exception("TargetTable目标操作数据表没有指定!");
                // A comma anywhere after the first character is rejected, because the single field
                // also serves as the alias for the count column.
                if (DbRecordFields.IndexOf(",") > 0)
                    throw new Exception("DbRecordFields,查询记录字段集合格式不正确，只能包含一个字段!");
                string CountField = DbRecordFields == "*" ? "RecordCount" : DbRecordFields; //没有指定字段名时，* 不能作别名
                // For example, with the default "*" and table "Users" this builds "SELECT COUNT(*)
                // AS RecordCount FROM Users " and reads column RecordCount back.
                SqlSentence = string.Format("SELECT COUNT(*) AS {0} FROM {1} {2}", CountField, TargetTable, SqlCondition);
                cmd.Connection = conn;
                cmd.CommandText = SqlSentence;
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // COUNT(*) returns one row even for an empty table, so the result is 0 rather
                    // than the starting value through a missing row. The cast assumes the column
                    // arrives as an int.
                    drecordCount = ((int)dr[CountField]);
                }
                dr.Close();
                return drecordCount;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 执行指定字段，返回该字段的值
        /// </summary>
        /// <returns>返回目标字段</returns>
        public string ExecuteField()
        {
            try
            {
                string dfield = "";
                if (TargetTable == "")
                    throw new Exception("TargetTable目标操作数据表没有指定!");
                if (DbRecordFields.IndexOf(",") > 0)
                    throw new Exception("DbRecordFields,查询记录字段集合格式不正确，只能包含一个字段!");
                // For example, DbRecordCount 1, field "UserName", table "Users" and ordering "Id
                // DESC" build "SELECT TOP 1 UserName FROM Users   ORDER BY Id DESC".
                SqlSentence = string.Format("SELECT {0} {1} FROM {2} {3} {4}",
                    DbRecordCount > 0 ? "TOP " + DbRecordCount.ToString() : "",
                    DbRecordFields, TargetTable, SqlCondition,
                    DbArrayFields == "" ? "" : " ORDER BY " + DbArrayFields);
                cmd.Connection = conn;
                cmd.CommandText = SqlSentence;
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // The column is read by the same text as DbRecordFields, so the field must be
                    // a plain column name. Each row overwrites dfield, so the last row read wins,
                    // and no rows leaves "".
                    dfield = dr[DbRecordFields].ToString();
                }
                dr.Close();
                return dfield;
            }
            catch (Exception printError)
            {
                // Closes the reader on failure so that the connection is free for later commands;
                // the other methods do not do this in their catch blocks.
                if (dr != null && dr.IsClosed == false) dr.Close();
                throw new Exception(printError.ToString());
            }
        }
        /// <summary>
        /// 以DataSet返回数据，用于GridView.DataSource绑定
        /// string SqlSentence = string.Format("SELECT {0} FROM {1} {2}", DbRecordFields, TargetTable, SqlCondition);
        /// </summary>
        /// <returns>返回DataSet</returns>
        public DataSet ExecuteDataSet()
        {
            try
            {
                DataSet dm = new DataSet();
                if (TargetTable == "")
                    throw new Exception("TargetTable目标操作数据表没有指定!");
                if (DbRecordFields == "")
                    throw new Exception("DbRecordFields,查询记录字段集合格式不正确!");
                // Same SELECT shape as ExecuteField, with TOP and ORDER BY added only when set,
                // but any number of fields is allowed.
                SqlSentence = string.Format("SELECT {0} {1} FROM {2} {3} {4}",
                    DbRecordCount > 0 ? "TOP " + DbRecordCount.ToString() : "",
                    DbRecordFields, TargetTable, SqlCondition,
                    DbArrayFields == "" ? "" : " ORDER BY " + DbArrayFields);
                cmd.Connection = conn;
                cmd.CommandText = SqlSentence;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The filled table is named after TargetTable, so callers can reach it as
                // Tables[TargetTable].
                da.Fill(dm, TargetTable);
                return dm;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 以DataTable返回数据，用于GridView.DataSource绑定
        /// string SqlSentence = string.Format("SELECT {0} FROM {1} {2}", DbRecordFields, TargetTable, SqlCondition);
        /// </summary>
        /// <returns>返回DataTable</returns>
        public DataTable ExecuteDataTable()
        {
            try
            {
                DataTable dm = new DataTable();
                if (TargetTable == "")
                    throw new Exception("TargetTable目标操作数据表没有指定!");
                if (DbRecordFields == "")
                    throw new Exception("DbRecordFields,查询记录字段集合格式不正确!");
                SqlSentence = string.Format("SELECT {0} {1} FROM {2} {3} {4}",
                    DbRecordCount > 0 ? "TOP " + DbRecordCount.ToString() : "",
                    DbRecordFields, TargetTable, SqlCondition,
                    DbArrayFields == "" ? "" : " ORDER BY " + DbArrayFields);
                cmd.Connection = conn;
                cmd.CommandText = SqlSentence;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Same query as ExecuteDataSet, but it fills one standalone DataTable.
                da.Fill(dm);
                return dm;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 以SqlDataReader返回数据,由外部处理
        /// string SqlSentence = string.Format("SELECT {0} FROM {1} {2}", DbRecordFields, TargetTable, SqlCondition);
        /// </summary>
        /// <returns>返回SqlDataReader</returns>
        public SqlDataReader ExecuteReader()
        {
            try
            {
                if (TargetTable == "")
                    throw new Exception("TargetTable目标操作数据表没有指定!");
                if (DbRecordFields == "")
                    throw new Exception("DbRecordFields,查询记录字段集合格式不正确!");
                SqlSentence = string.Format("SELECT {0} {1} FROM {2} {3} {4}",
                    DbRecordCount > 0 ? "TOP " + DbRecordCount.ToString() : "",
                    DbRecordFields, TargetTable, SqlCondition,
                    DbArrayFields == "" ? "" : " ORDER BY " + DbArrayFields);
                cmd.Connection = conn;
                cmd.CommandText = SqlSentence;
                // The open reader is returned to the caller and also kept in dr, so Reset or Close
                // can close it if the caller has not.
                dr = cmd.ExecuteReader();
                return dr;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }
        #endregion
    }
}
