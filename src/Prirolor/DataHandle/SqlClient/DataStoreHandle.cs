/*
 * Calls SQL Server stored procedures through one SqlCommand set to StoredProcedure, on a
 * connection that the constructor opens at once. Callers set the procedure name, add input
 * parameters by name, and register output parameters, which are also listed in a Hashtable keyed
 * by parameter name with an empty placeholder value. After an Execute method runs, each listed key
 * gets the command parameter's current value copied in. ParametersOuterColl copies them again once
 * a returned reader has been closed. Parameters build up until Reset clears both the command
 * parameters and the Hashtable.
 */
using System;
using System.Data;
using System.Collections;
using System.Configuration;
using System.Data.SqlClient;
namespace Prirolor.DataHandle.SqlClient
{
    /// <summary>
    /// DataStoreHandle
    /// 数据操作功能类，主要包括存储过程调用数据操作
    /// </summary>
    public class DataStoreHandle
    {
        /// <summary>
        /// 目标过程名
        /// </summary>
        public string TargetStoreName
        {
            // Used as the CommandText of each Execute method, which throws while it is still
            // empty.
            set { TargetStore = value; }
        }

        /// <summary>
        /// 参数列表集合（ExecuteReader 的输出参数在 DataReader 关闭后才有值，关闭后读取时取回）
        /// </summary>
        public Hashtable ParametersOuterColl
        {
            get
            {
                // Output values are read again from cmd.Parameters only after the reader from
                // ExecuteReader has closed. Before that, or when no reader was used, the table is
                // returned as last filled.
                if (dr != null && dr.IsClosed)
                {
                    // The keys are copied into an ArrayList first, because assigning through the
                    // Hashtable indexer while enumerating its own Keys would make the enumerator
                    // throw.
                    foreach (string s in new ArrayList(ParaOuterColl.Keys))
                    {
                        ParaOuterColl[s] = cmd.Parameters[s].Value;
                    }
                }
                return ParaOuterColl;
            }
        }

        #region 类公共变量
        private SqlConnection conn; //数据库连接对象
        private SqlCommand cmd;     //数据指令对象
        private SqlParameterCollection opc; //参数指令对象集
        private string TargetStore = ""; //目标存储过程名
        // 用来保存外部参数的Hash表
        private Hashtable ParaOuterColl = new Hashtable();
        private SqlDataReader dr; //DataReader访问对象
        #endregion

        #region 类Public方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataStoreHandle() 
        {
            try
            {
                cmd = new SqlCommand();
                // With this command type, CommandText holds only the procedure name, and
                // parameters bind to the procedure's parameters by name.
                cmd.CommandType = CommandType.StoredProcedure;
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["Prirolor.DataHandle.SqlClient"].ConnectionString);
                opc = cmd.Parameters;
                // Opens the connection during construction, so a missing configuration entry or an
                // unreachable server fails here, rethrown as a plain Exception.
                if (conn.State == ConnectionState.Closed) conn.Open();
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 带数据库连接串参数的构造函数
        /// </summary>
        /// <param name="DbConnString">数据库连接串</param>
        public DataStoreHandle(string DbConnString)
        {
            try
            {
                cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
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
            // Closes any open reader, then clears the command parameters, the output list and the
            // procedure name. The connection stays open.
            if (dr != null && dr.IsClosed == false) dr.Close();
            opc.Clear();
            ParaOuterColl.Clear();
            TargetStore = "";
        }

        /// <summary>
        /// 关闭数据联接
        /// </summary>
        public void Close()
        {
            if (dr != null && dr.IsClosed == false) dr.Close();
            if (conn.State.Equals(ConnectionState.Open) == true)
            {
                conn.Close();
            }
            // The procedure name is cleared as well, but the parameters remain until Reset.
            TargetStore = "";
        }

        /// <summary>
        /// 增加操作字符串型参数
        /// </summary>
        /// <param name="Para">参数</param>
        /// <param name="Value">字段值</param>
        /// <param name="dbtype">字段类型</param>
        public void DbParameterAdd(string Para, string Value, SqlDbType dbtype) 
        {
            try
            {
                // Para is the procedure's parameter name, for example "@UserName". The parameter
                // is looked up again by that name to set its value.
                opc.Add(new SqlParameter(Para, dbtype));
                opc[Para].Value = Value;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 增加操作数值型参数
        /// </summary>
        /// <param name="Para">参数</param>
        /// <param name="Value">字段值</param>
        /// <param name="dbtype">字段类型</param>
        public void DbParameterAdd(string Para, int Value, SqlDbType dbtype) 
        {
            try
            {
                opc.Add(new SqlParameter(Para, dbtype));
                // Integer counterpart of the string overload; the value is stored as an int and
                // sent with the given SqlDbType.
                opc[Para].Value = Value;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 增加存储过程完成的外部反馈参数
        /// </summary>
        /// <param name="Para">参数</param>
        /// <param name="dbtype">参数类型</param>
        public void DbParameterOuterAdd(string Para, SqlDbType dbtype)
        {
            try
            {
                opc.Add(new SqlParameter(Para, dbtype));
                // Output direction makes the procedure's value come back into this parameter after
                // execution. The Hashtable entry starts as string.Empty until an Execute method
                // copies the real value in.
                opc[Para].Direction = ParameterDirection.Output;
                // Hashtable.Add throws for a name already listed, and that error reaches the
                // caller rethrown.
                ParaOuterColl.Add(Para, string.Empty);
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }
        /// <summary>
        /// 增加存储过程完成的外部反馈参数
        /// </summary>
        /// <param name="Para">参数</param>
        /// <param name="dbtype">参数类型</param>
        /// <param name="Size">分配空间</param>
        public void DbParameterOuterAdd(string Para, int Size, SqlDbType dbtype)
        {
            try
            {
                // Size sets the parameter's buffer length, which variable-length output types such
                // as NVarChar need in order to return their full value.
                opc.Add(new SqlParameter(Para, dbtype, Size));
                opc[Para].Direction = ParameterDirection.Output;
                ParaOuterColl.Add(Para, string.Empty);
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 执行存储过程,返回影响的行数
        /// </summary>
        /// <returns>执行结果</returns>
        public int ExecuteNonQuery()
        {
            try
            {
                if (TargetStore == "")
                    throw new Exception("TargetStore目标操作存储过程程没有指定!");
                cmd.Connection = conn;
                cmd.CommandText = TargetStore;
                //参数返回
                int r = cmd.ExecuteNonQuery();
                // Once ExecuteNonQuery has finished, the output parameters hold their returned
                // values, and each one is copied into the Hashtable under its name.
                if (ParaOuterColl.Keys.Count > 0)
                {
                    // Enumerating a copy lets the loop assign into ParaOuterColl without changing
                    // the collection it is walking.
                    Hashtable pt = new Hashtable(ParaOuterColl);//double buffer
                    foreach (string s in pt.Keys)
                    {
                        ParaOuterColl[s] = cmd.Parameters[s].Value;
                    }
                    pt.Clear();
                }
                return r;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 执行存储过程,返回DataSet
        /// </summary>
        /// <returns>返回DataSet</returns>
        public DataSet ExecuteDataSet()
        {
            try
            {
                DataSet dm = new DataSet();
                if (TargetStore == "")
                    throw new Exception("TargetStore目标操作存储过程程没有指定!");
                cmd.Connection = conn;
                cmd.CommandText = TargetStore;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The result table is named after the procedure, so it can be reached as
                // Tables[TargetStore].
                da.Fill(dm, TargetStore);
                //参数返回
                if (ParaOuterColl.Keys.Count > 0)
                {
                    Hashtable pt = new Hashtable(ParaOuterColl);//double buffer
                    foreach (string s in pt.Keys)
                    {
                        ParaOuterColl[s] = cmd.Parameters[s].Value;
                    }
                    pt.Clear();
                }
                return dm;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 执行存储过程,返回DataTable
        /// </summary>
        /// <returns>返回DataTable</returns>
        public DataTable ExecuteDataTable()
        {
            try
            {
                DataTable dm = new DataTable();
                if (TargetStore == "")
                    throw new Exception("TargetStore目标操作存储过程程没有指定!");
                cmd.Connection = conn;
                cmd.CommandText = TargetStore;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fills one standalone DataTable, then copies output values in the same way as
                // ExecuteDataSet.
                da.Fill(dm);
                //参数返回
                if (ParaOuterColl.Keys.Count > 0)
                {
                    Hashtable pt = new Hashtable(ParaOuterColl);//double buffer
                    foreach (string s in pt.Keys)
                    {
                        ParaOuterColl[s] = cmd.Parameters[s].Value;
                    }
                    pt.Clear();
                }
                return dm;
            }
            catch (Exception printError)
            {
                throw new Exception(printError.ToString());
            }
        }

        /// <summary>
        /// 执行存储过程,返回SqlDataReader
        /// </summary>
        /// <returns>返回SqlDataReader</returns>
        public SqlDataReader ExecuteReader()
        {
            try
            {
                if (TargetStore == "")
                    throw new Exception("TargetStore目标操作存储过程程没有指定!");
                cmd.Connection = conn;
                cmd.CommandText = TargetStore;
                // Output values are copied while this reader is still open; reading
                // ParametersOuterColl after the caller closes the reader copies them again.
                dr = cmd.ExecuteReader();
                if (ParaOuterColl.Keys.Count > 0)
                {
                    Hashtable pt = new Hashtable(ParaOuterColl);//double buffer
                    foreach (string s in pt.Keys)
                    {
                        ParaOuterColl[s] = cmd.Parameters[s].Value;
                    }
                    pt.Clear();
                }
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
