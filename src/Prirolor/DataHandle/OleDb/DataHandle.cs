/*
 * Builds SQL statements for a Jet OLE DB database from fragments held in instance fields, and
 * assembles and runs them when an Execute method is called. Callers set the table and select
 * options through write-only properties. They add SET/INSERT pairs with DbParameterAdd and WHERE
 * terms with DbConditionAdd, then call one Execute method. One OleDbCommand and its parameter
 * collection are shared by every call, so Reset must clear the built state before the next
 * statement is started. The constructors open the connection, and Close shuts it together with any
 * reader left open.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Configuration;
using System.Web;

namespace Prirolor.DataHandle.OleDb
{
	/// <summary>
	/// OleDb数据库访问类
	/// </summary>
	public class DataHandle
	{
		/// <summary>
		/// Reader from the latest reader-based query; ExecuteReader leaves it open for the caller,
		/// and Reset and Close close it if it is still open.
		/// </summary>
		private OleDbDataReader dr;
		/// <summary>
		/// Alias of cmd.Parameters; parameters added here stay on the shared command and are sent
		/// with every later execute until Reset clears them.
		/// </summary>
		private OleDbParameterCollection opc;
		private OleDbConnection conn;
		private OleDbCommand cmd;
		/// <summary>
		/// Empty means unset; every Execute method except ExecuteSqlSentence throws while it is
		/// empty.
		/// </summary>
		private string TargetTable="";
		/// <summary>
		/// Last assembled statement, overwritten by each Execute method.
		/// </summary>
		private string SqlSentence;
		/// <summary>
		/// Comma-joined SET pairs, e.g. after ("Name","'a'") and ("Age",3) it reads "Name = 'a',
		/// Age = 3".
		/// </summary>
		private string SqlUpdateField="";
		/// <summary>
		/// Starts with " WHERE " on the first term and grows by AND terms; while empty, DELETE and
		/// UPDATE statements carry no WHERE clause and apply to every row.
		/// </summary>
		private string SqlCondition="";
		/// <summary>
		/// Values above 0 emit "TOP n"; 0 or below adds no limit.
		/// </summary>
		private int DbRecordCount;
		private string DbRecordFields="*";
		/// <summary>
		/// ORDER BY list; empty leaves the clause out.
		/// </summary>
		private string DbArrayFields="";
		/// <summary>
		/// Grown in step with SqlInsertValues by each DbParameterAdd, so the i-th column pairs with
		/// the i-th value.
		/// </summary>
		private string SqlInsertFields="";
		private string SqlInsertValues="";
		private int ConditionParameterCount=0; //参数化条件的个数：OleDb 按 ? 的位置取参数，UPDATE 中 SET 的 ? 在 WHERE 之前，所以条件参数总排在最后

	
		/// <summary>
		/// Write-only; the value persists across executes until Reset.
		/// </summary>
		public string TargetTableName
		{
			set{TargetTable=value;}
		}
		public int DbSelectRecordCount
		{
			set{DbRecordCount=value;}
		}
		public string DbSelectRecordFields
		{
			set{DbRecordFields=value;}
		}
		public string DbSelectArrayFields
		{
			set{DbArrayFields=value;}
		}
        /// <summary>
        /// 构造函数，默认为Web.Config下的连接数据库
        /// </summary>
        public DataHandle()
		{
			// The configured connection string value is passed through Server.MapPath, so it is
			// taken as a virtual path to the database file and needs a current HTTP request.
			try
			{
				cmd = new OleDbCommand();
				string connectionString=string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Password=;User ID=admin;Data Source={0}", HttpContext.Current.Server.MapPath(ConfigurationManager.ConnectionStrings["Prirolor.DataHandle.OleDb"].ConnectionString));
				conn = new OleDbConnection(connectionString);
				opc=cmd.Parameters;
				// A new connection starts Closed, so it is opened here and stays open across every
				// Execute call until Close.
				if (conn.State==ConnectionState.Closed)
				{					
					conn.Open();
				}
		
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
	
			}

		}
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="DbPath">数据库物理路径</param>
        public DataHandle(string DbPath)
		{
			try
			{
				cmd = new OleDbCommand();
				// DbPath is appended as-is as the physical path in Data Source.
				conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Password=;User ID=admin;Data Source="+DbPath);
				opc=cmd.Parameters;
				if (conn.State==ConnectionState.Closed)
				{					
					conn.Open();
				}
			}
			catch(Exception e) 
			{
				throw new Exception(e.ToString());
                      
			}
		

		}
        /// <summary>
        /// 重置数据库操作参数
        /// </summary>
		public  void Reset()
		{
			// While an open reader still holds the shared command, that command cannot run again,
			// so the reader is closed before the state is cleared.
			if (dr!=null && !dr.IsClosed)
			{
				dr.Close();
			}
			// Left in place, old parameters would be sent with the next statement and fall out of
			// line with its ? placeholders.
			opc.Clear();
			TargetTable="";
			SqlUpdateField="";
			SqlCondition="";
			DbRecordCount=0;
			DbRecordFields="*";
			DbArrayFields="";
			SqlInsertFields="";
			SqlInsertValues="";
			ConditionParameterCount=0;
		}
        /// <summary>
        /// 关闭数据库连接
        /// </summary>
		public  void Close()
		{
			// Nothing reopens conn afterwards, so this object cannot run commands once Close has
			// run.
			if (dr!=null && !dr.IsClosed)
			{
				dr.Close();
			}
			if (conn.State==ConnectionState.Open)
			{
				conn.Close();
			}
		}
        /// <summary>
        /// Update方式，字符型参数
        /// </summary>
        /// <param name="Field">字段名</param>
        /// <param name="Value">值</param>
		public  void DbParameterAdd(string Field,string Value)
		{
			try
			{
			
				// A whitespace-only name is rejected. The throw is caught by this method's own
				// catch, so the caller sees it wrapped inside another Exception's text.
				if (Field.Trim()=="") 
				{
                    throw new Exception("DbParameterAdd(string Field, string Value)数据字段格式有问题！");
				}
				else
				{
					if (SqlUpdateField=="") 
					{
						// Value goes into the SQL text unchanged, so string literals need their
						// own quotes, e.g. ("Name","'Tom'") gives "Name = 'Tom'" here and "'Tom'"
						// in VALUES.
						SqlUpdateField= Field + " = " + Value ;
					}
					else
					{
						SqlUpdateField=SqlUpdateField + ", " + Field + " = " + Value;
					}
					// The same pair is also recorded for INSERT, so one series of calls can feed
					// either ExecuteUpdate or ExecuteInsert.
					if (SqlInsertFields=="") 
					{
						SqlInsertFields=Field ;
					}
					else
					{
						SqlInsertFields=SqlInsertFields + ", " + Field ;
					}
					if (SqlInsertValues=="") 
					{
						SqlInsertValues=Value ;
					}
					else
					{
						SqlInsertValues=SqlInsertValues + ", " + Value;
					}

				}

			}
			catch (Exception e) 
			{
				throw new Exception(e.ToString());
			}

		}
        /// <summary>
        ///  Update方式，整型型参数
        /// </summary>
        /// <param name="Field">字段名</param>
        /// <param name="Value">int值</param>
		public  void DbParameterAdd(string Field,int  Value)
		{
			try
			{
			
				// Same as the string overload, but the value is written as decimal digits and
				// needs no quoting.
				if (Field.Trim()=="") 
				{
                    throw new Exception("DbParameterAdd(string Field, int Value)数据字段格式有问题！");
				}
				else
				{
					if (SqlUpdateField=="") 
					{
						SqlUpdateField= Field + " = " + Value.ToString() ;
					}
					else
					{
						SqlUpdateField=SqlUpdateField + ", " + Field + " = " + Value.ToString();
					}
					if (SqlInsertFields=="") 
					{
						SqlInsertFields=Field ;
					}
					else
					{
						SqlInsertFields=SqlInsertFields + ", " + Field ;
					}
					if (SqlInsertValues=="") 
					{
						SqlInsertValues=Value.ToString() ;
					}
					else
					{
						SqlInsertValues=SqlInsertValues + ", " + Value.ToString();
					}

				}

			}
			catch (Exception e) 
			{
				throw new Exception(e.ToString());
			}

		}
        /// <summary>
        /// Update方式，参数化添加字段及值到指定的数据表中，字符型参数
        /// </summary>
        /// <param name="Field">字段名</param>
        /// <param name="Value">值</param>
        /// <param name="dbtype">数据库字段类型（枚举类型）</param>
		public  void DbParameterAdd(string Field,string Value,OleDbType dbtype)
		{
			try
			{
				if (Field.Trim()=="") 
				{
					throw new Exception("DbParameterAdd(string Field, string Value, OleDbType dbtype)数据字段格式有问题！");
				}
			
				// OleDb binds by position, not by name, so the field name only labels the
				// parameter.
				OleDbParameter parameter=new OleDbParameter(Field,dbtype);
				parameter.Value=Value;
				// Inserting ahead of the condition parameters keeps them last. With one condition
				// C, adding V1 inserts at 1-1=0 to give [V1, C]; adding V2 inserts at 2-1=1 to
				// give [V1, V2, C].
				opc.Insert(opc.Count-ConditionParameterCount,parameter);
				if (SqlUpdateField=="") 
				{
					SqlUpdateField=string.Format(" {0} = ? ", Field );
				}
				else
				{
					SqlUpdateField+=string.Format(", {0} = ? ", Field );
				}
				if (SqlInsertFields=="") 
				{
					SqlInsertFields=Field ;
				}
				else
				{
					SqlInsertFields=SqlInsertFields + ", " + Field ;
				}
				if (SqlInsertValues=="") 
				{
					// The placeholder takes the same position in VALUES as the parameter in opc,
					// because INSERT uses no condition parameters.
					SqlInsertValues="?" ;
				}
				else
				{
					SqlInsertValues+=", ?";
				}

			}
			catch (Exception e) 
			{
				throw new Exception(e.ToString());
			}

		}

        /// <summary>
        /// Update方式, 参数化添加字段及值到指定的数据表中，整型型参数
        /// </summary>
        /// <param name="Field">字段名</param>
        /// <param name="Value">int值</param>
        /// <param name="dbtype">数据库字段类型（枚举类型）</param>
		public  void DbParameterAdd(string Field,int Value,OleDbType dbtype)
		{
			try
			{
				if (Field.Trim()=="") 
				{
                    throw new Exception("DbParameterAdd(string Field, int Value, OleDbType dbtype)数据字段格式有问题！");
				}
			
				// Same flow as the string overload; only the parameter's value type differs.
				OleDbParameter parameter=new OleDbParameter(Field,dbtype);
				parameter.Value=Value;
				opc.Insert(opc.Count-ConditionParameterCount,parameter);
				if (SqlUpdateField=="") 
				{
					SqlUpdateField=string.Format(" {0} = ? ", Field );
				}
				else
				{
					SqlUpdateField+=string.Format(", {0} = ? ", Field );
				}
				if (SqlInsertFields=="") 
				{
					SqlInsertFields=Field ;
				}
				else
				{
					SqlInsertFields=SqlInsertFields + ", " + Field ;
				}
				if (SqlInsertValues=="") 
				{
					SqlInsertValues="?" ;
				}
				else
				{
					SqlInsertValues+=", ?";
				}

			}
			catch (Exception e) 
			{
				throw new Exception(e.ToString());
			}

		}

        /// <summary>
        /// 批量添加条件,字符类型
        /// </summary>
        /// <param name="Field">字段名</param>
        /// <param name="Value">值</param>
		public  void  DbConditionAdd(string Field,string Value)
		{
			try
			{
				if (Field.Trim()=="") 
                {
                    throw new Exception("DbConditionAdd(string Field, string Value)数据字段为空或格式有问题！");
				}
				else
				{
					if (SqlCondition=="") 
					{
						// With an empty Value the Field text is used alone, so a whole predicate
						// can be passed, e.g. ("Age > 3","") gives " WHERE Age > 3 ".
						SqlCondition=(Value==""?string.Format(" WHERE {0} ", Field ):string.Format(" WHERE {0} = {1} ", Field, Value));
					}
					else
					{
						SqlCondition+=(Value==""?string.Format(" AND {0} ", Field):string.Format(" AND {0} = {1} ", Field, Value));
					}
				}

			}
			catch (Exception e) 
			{
				throw new Exception(e.ToString());
			}

		}

        /// <summary>
        /// 批量添加条件,int类型
        /// </summary>
        /// <param name="Field">字段名</param>
        /// <param name="Value">int值</param>
		public  void DbConditionAdd(string Field,int Value)
		{																		
			try
			{
				// The int is written as digits, e.g. ("Id",5) gives " WHERE Id = 5 ".
				if (Field.Trim()=="") 
                {
                    throw new Exception("DbConditionAdd(string Field, int Value)数据字段为空或格式有问题！");
				}
				else
				{
					if (SqlCondition=="") 
					{
						SqlCondition=(Value.ToString()==""?string.Format(" WHERE {0} ", Field ):string.Format(" WHERE {0} = {1} ", Field, Value));
					}
					else
					{
						SqlCondition+=(Value.ToString()==""?string.Format(" AND {0} ", Field):string.Format(" AND {0} = {1} ", Field, Value));
					}
				}

			}
			catch (Exception e) 
			{
				throw new Exception(e.ToString());
			}

		}
        /// <summary>
        /// 添加参数化批量条件,字符类型
        /// </summary>
        /// <param name="Field">字段名</param>
        /// <param name="Value">值(SQL语句中以?占位，值作为命令参数添加)</param>
        /// <param name="dbtype">数据库字段类型（枚举类型）</param>
		public  void DbConditionAdd(string Field,string Value,OleDbType dbtype)
		{																		
			try
			{
				if (Field.Trim()=="") 
				{
                    throw new Exception("DbConditionAdd(string Field, string Value)数据字段为空或格式有问题！");
				}
				else
				{
					// Appended at the end and counted, so later parameterized DbParameterAdd calls
					// insert in front of it. Condition parameters keep the order of their ? marks
					// in WHERE.
					opc.Add(Field,dbtype).Value=Value;
					ConditionParameterCount++;
					if (SqlCondition=="") 
					{
						SqlCondition=string.Format(" WHERE {0}= ? " , Field);
					}
					else
					{

						// The earlier fragment always ends in a space, which separates it from
						// this "AND".
						SqlCondition+=string.Format("AND {0}= ? ", Field);
											
					}

				}

			}
			catch (Exception e) 
			{
				throw new Exception(e.ToString());
			}

		}

        /// <summary>
        /// 添加参数化批量条件,int类型
        /// </summary>
        /// <param name="Field">字段名</param>
        /// <param name="Value">int值(SQL语句中以?占位，值作为命令参数添加)</param>
        /// <param name="dbtype">数据库字段类型（枚举类型）</param>
		public  void DbConditionAdd(string Field,int Value,OleDbType dbtype)
		{																		
			try
			{
				if (Field.Trim()=="") 
				{
                    throw new Exception("DbConditionAdd(string Field, int Value, OleDbType dbtype)数据字段为空或格式有问题！");
				}
				else
				{                   
					opc.Add(Field,dbtype).Value=Value;
					ConditionParameterCount++;
					if (SqlCondition=="") 
					{
						SqlCondition=string.Format(" WHERE {0}= ? " , Field);
					}
					else
					{

						SqlCondition+=string.Format("AND {0}= ? ", Field);
												
					}
				

				}

			}
			catch (Exception e) 
			{
				throw new Exception(e.ToString());
			}

		}

        /// <summary>
        /// 执行Sql命令语句,主要是为写一些复杂Sql命令语句提供的执行途径，手动写Sql语句返回影响的行。
        /// </summary>
        /// <param name="SqlSentences">Sql语句</param>
        /// <returns>返回影响的行数</returns>
		public  int ExecuteSqlSentence(string SqlSentences)
		{
			try
			{
				if (SqlSentences=="") 
				{
		
					throw new Exception("SqlSentences，Sql语句格式不正确!");
				}
				int iRet;
				cmd.Connection=conn;
				// Runs the caller's text on the shared command, so any parameters still in opc are
				// sent as well; call Reset first if the text has no ? for them.
				cmd.CommandText=SqlSentences;
				iRet=cmd.ExecuteNonQuery();
		
				return iRet;
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
			}
		}
        /// <summary>
        /// 执行SqlDelete命令
        /// </summary>
        /// <returns>影响的行数</returns>
		public  int ExecuteDelete()
		{
			try
			{
				if (TargetTable=="") 
				{
					throw new Exception("TargetTable目标操作数据表没有指定!");
				}
				// With no conditions this becomes "DELETE FROM T ", which removes every row of the
				// table.
				SqlSentence=string.Format("DELETE FROM {0} {1}", TargetTable,SqlCondition);
				int iRet;
				cmd.Connection=conn;
				cmd.CommandText=SqlSentence;
				iRet=cmd.ExecuteNonQuery();
		
				return iRet;
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
			}
		}
        /// <summary>
        /// 执行Sql的Update命令
        /// 在用此函数时，请提前描述表名，以及更新字段和条件的组合
        /// </summary>
        /// <returns>影响的行数</returns>
		public  int ExecuteUpdate()
		{
			try
			{
				if (TargetTable=="") 
				{
					throw new Exception("TargetTable目标操作数据表没有指定!");
				}
				if (SqlUpdateField=="") 
				{
					throw new Exception("SqlUpdateField,Sql更新字段组合格式不正确!");
				}
				// E.g. table T, SET " Name = ? " and condition " WHERE Id= ? " give "UPDATE T SET
				// Name = ?   WHERE Id= ? ", bound as [Name value, Id value].
				SqlSentence=string.Format("UPDATE {0} SET {1} {2}" ,TargetTable, SqlUpdateField,SqlCondition );
                
				int iRet;
				cmd.Connection=conn;
				cmd.CommandText=SqlSentence;
				iRet=cmd.ExecuteNonQuery();
		
				return iRet;
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
			}
		}
        /// <summary>
        /// 执行Sql的Insert命令
        /// 在用此函数时，请提前描述表名，以及更新字段和条件的组合
        /// </summary>
        /// <returns>影响的行数</returns>
		public  int ExecuteInsert()
		{
			try
			{
				if (TargetTable=="") 
				{
					throw new Exception("TargetTable目标操作数据表没有指定!");
				}
				// SqlCondition is not used here. ("Name","'Tom'") and ("Age",3) give "INSERT INTO
				// T (Name, Age) VALUES ('Tom', 3)".
				SqlSentence=string.Format("INSERT INTO {0} ({1}) VALUES ({2})" ,TargetTable, SqlInsertFields, SqlInsertValues );
				int iRet;
				cmd.Connection=conn;
				cmd.CommandText=SqlSentence;
				iRet=cmd.ExecuteNonQuery();
		
				return iRet;
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
			}
		}

        /// <summary>
        /// 执行Sql的Select命令，查看记录是否存在
        /// </summary>
        /// <returns>存在返回true，不存在放回false</returns>
		public  bool ExecuteHasRows()
		{
			try
			{
				if (TargetTable=="") 
				{
					throw new Exception("TargetTable目标操作数据表没有指定!");
				}
				// TOP and ORDER BY are not applied here. HasRows is read before any Read, and the
				// reader is closed before returning, so the command can be run again.
				SqlSentence=string.Format("SELECT {0} FROM {1} {2}" , DbRecordFields,TargetTable, SqlCondition  );
				cmd.Connection=conn;
				cmd.CommandText=SqlSentence;
				dr = cmd.ExecuteReader();
				bool bRet = dr.HasRows;
				dr.Close();
				return bRet;
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
			}
		}
        /// <summary>
        /// 执行Sql的Select Count(*)命令，计算指定表，指定条件下的记录数
        /// </summary>
        /// <returns>返回指定表，指定条件下的记录数</returns>
		public  int ExecuteRecordCount()
		{
			try
			{
				int iRet=0;
				if (TargetTable=="") 
				{
					throw new Exception("TargetTable目标操作数据表没有指定!");
				}
				if (DbRecordFields.IndexOf(",")>0) 
				{
					throw new Exception("DbRecordFields,查询记录字段集合格式不正确，只能包含一个字段!");
				}
				string CountField=(DbRecordFields=="*"?"RecordCount":DbRecordFields); //没有指定字段名时，* 不能作别名
				// The alias is also the column read back below, e.g. fields "Id" give "SELECT
				// COUNT(*) AS Id FROM T" and then dr["Id"].
				SqlSentence=string.Format("SELECT COUNT(*) AS {0} FROM {1} {2}" , CountField,TargetTable, SqlCondition  );
				cmd.Connection=conn;
				cmd.CommandText=SqlSentence;
				dr = cmd.ExecuteReader();
				while (dr.Read()) 
				{ 
					// COUNT gives a single row. The unboxing cast expects the provider to return
					// it as a 32-bit integer.
					iRet= (int)dr[CountField];

				}
				dr.Close();
				return iRet;
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
			}
		}
        /// <summary>
        /// 执行Sql命令，返回一个指定的字符型值,Select只查询一个字段
        /// </summary>
        /// <returns>返回指定字段的字符，如没有返回空</returns>
		public  string ExecuteField()
		{
			try
			{
				string sRet="";
				if (TargetTable=="") 
				{
					throw new Exception("TargetTable目标操作数据表没有指定!");
				}
				if (DbRecordFields.IndexOf(",")>0) 
				{
					throw new Exception("DbRecordFields,查询记录字段集合格式不正确，只能包含一个字段!");
				}
				// E.g. count 1, fields "Name", order "Id DESC" give "SELECT TOP 1 Name FROM T
				// ORDER BY Id DESC".
				SqlSentence=string.Format("SELECT {0} {1} FROM {2} {3} {4}" ,(DbRecordCount>0?"TOP "+DbRecordCount.ToString():""),DbRecordFields,TargetTable,SqlCondition,(DbArrayFields==""?"":" ORDER BY "+DbArrayFields));
				cmd.Connection=conn;
				cmd.CommandText=SqlSentence;
				dr = cmd.ExecuteReader();
				// Each row overwrites sRet, so the result is the last row's value, or "" when
				// there are no rows; a DBNull value also becomes "" through ToString.
				while (dr.Read()) 
				{
					sRet=dr[DbRecordFields].ToString();
				}
				dr.Close();
				return sRet;
			}
			catch(Exception e) 
			{
				// Closes the reader on failure so a later command on this object is not blocked by
				// it.
				if (dr!=null && !dr.IsClosed) dr.Close();
                throw new Exception(e.ToString());
			}
	
		}
        /// <summary>
        /// 执行Sql命令，返回一个结合值<DataSet>,下次其他访问数据库的语句需要 Reset()
        /// </summary>
        /// <returns>返回Sql命令的结合<DataSet></returns>
		public  DataSet ExecuteDataSet()
		{
			try
			{
				DataSet ds= new DataSet();
				if (TargetTable=="") 
				{
					throw new Exception("TargetTable目标操作数据表没有指定!");
				}
				if (DbRecordFields=="") 
				{
					throw new Exception("DbRecordFields,查询记录字段集合格式不正确!");
				}
				SqlSentence=string.Format("SELECT {0} {1} FROM {2} {3} {4}" ,(DbRecordCount>0?"TOP "+DbRecordCount.ToString():""),DbRecordFields,TargetTable,SqlCondition,(DbArrayFields==""?"":" ORDER BY "+DbArrayFields));
				cmd.Connection=conn;
				cmd.CommandText=SqlSentence;
				OleDbDataAdapter da=new OleDbDataAdapter(cmd);
				// The filled table inside the DataSet is named after TargetTable. Fill leaves the
				// already-open connection open.
				da.Fill(ds,TargetTable);
				return ds;
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
			}
		}
        /// <summary>
        /// 执行Sql命令，返回一个结合值<DataTable>,下次其他访问数据库的语句需要 Reset()
        /// </summary>
        /// <returns>返回Sql命令的结合<DataTable></returns>
		public  DataTable ExecuteDataTable()
		{
			try
			{
				DataTable dt=new DataTable();
				if (TargetTable=="") 
				{
					throw new Exception("TargetTable目标操作数据表没有指定!");
				}
				if (DbRecordFields=="") 
				{
					throw new Exception("DbRecordFields,查询记录字段集合格式不正确!");
				}
				SqlSentence=string.Format("SELECT {0} {1} FROM {2} {3} {4}" ,(DbRecordCount>0?"TOP "+DbRecordCount.ToString():""),DbRecordFields,TargetTable,SqlCondition,(DbArrayFields==""?"":" ORDER BY "+DbArrayFields));
				cmd.Connection=conn;
				cmd.CommandText=SqlSentence;
				OleDbDataAdapter da=new OleDbDataAdapter(cmd);
				// Fills a standalone table, built in the same way as ExecuteDataSet.
				da.Fill(dt);
				return dt;
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
			}
		}
        /// <summary>
        /// 执行Sql的Select命令，返回一个只进结果流OleDbDataReader
        /// </summary>
        /// <returns></returns>
		public  OleDbDataReader ExecuteReader()
		{
			try
			{
				if (TargetTable=="") 
				{
					throw new Exception("TargetTable目标操作数据表没有指定!");
				}
				if (DbRecordFields=="") 
				{
					throw new Exception("DbRecordFields,查询记录字段集合格式不正确!");
				}
				SqlSentence=string.Format("SELECT {0} {1} FROM {2} {3} {4}" ,(DbRecordCount>0?"TOP "+DbRecordCount.ToString():""),DbRecordFields,TargetTable,SqlCondition,(DbArrayFields==""?"":" ORDER BY "+DbArrayFields));
				cmd.Connection=conn;
				cmd.CommandText=SqlSentence;
				// The reader is also kept in dr; read it, then close it or call Reset or Close
				// before running another command on this object.
				dr	= cmd.ExecuteReader();
				return dr;
			}
			catch(Exception e) 
			{
                throw new Exception(e.ToString());
			}
		}




	}
}
