/*
 * Runs a console walk-through of the SqlClient data helpers on one Books table. It drops and
 * recreates the table, inserts four rows, and reads them back as a DataSet, a DataTable, a reader,
 * a count and a single field. It then updates and deletes by condition, and creates and calls a
 * stored procedure with an output value. Each step on the shared DataHandle begins with Reset and
 * sets TargetTableName again before adding parameters or conditions; DataStoreHandle follows the
 * same pattern with TargetStoreName. The DataHandle is closed before the DataStoreHandle is
 * created, and Rows turns a DataTable into one printable line.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Prirolor.DataHandle.SqlClient;

namespace SqlClientExample
{
    /// <summary>
    /// DataHandle and DataStoreHandle on a table of books: insert, select, count, update, delete and a stored
    /// procedure with an output value. The connection string is "Prirolor.DataHandle.SqlClient" in the config.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            DataHandle dh = new DataHandle();
            dh.ExecuteSqlSentence("DROP TABLE IF EXISTS Books");
            dh.ExecuteSqlSentence("CREATE TABLE Books (id INT IDENTITY(1,1) PRIMARY KEY, title NVARCHAR(100), price INT)");
            // Each pair is a title and a price as text; the price is parsed to int for the Int
            // parameter, so Dune, Emma and Ulysses go in at 25, 12 and 30.
            foreach (string[] book in new[] { new[] { "Dune", "25" }, new[] { "Emma", "12" }, new[] { "Ulysses", "30" } })
            {
                dh.Reset();
                dh.TargetTableName = "Books";
                dh.DbParameterAdd("title", book[0], SqlDbType.NVarChar);
                dh.DbParameterAdd("price", int.Parse(book[1]), SqlDbType.Int);
                dh.ExecuteInsert();
            }
            dh.Reset();
            dh.TargetTableName = "Books";
            // Unlike the loop, the title text carries its own single quotes and no SqlDbType is
            // given.
            dh.DbParameterAdd("title", "'Walden'");
            dh.DbParameterAdd("price", 8);
            Console.WriteLine("insert: " + dh.ExecuteInsert());

            dh.Reset();
            dh.TargetTableName = "Books";
            dh.DbSelectArrayFields = "price";
            // The whole comparison is passed as condition text with an empty value; of the prices
            // 25, 12, 30 and 8, the SQL keeps 25, 12 and 30.
            dh.DbConditionAdd("price >= 12", "");
            Console.WriteLine("dataset price>=12: " + Rows(dh.ExecuteDataSet().Tables[0]));

            dh.Reset();
            dh.TargetTableName = "Books";
            dh.DbSelectArrayFields = "title";
            dh.DbConditionAdd("price", 30, SqlDbType.Int);
            Console.WriteLine("datatable price=30: " + Rows(dh.ExecuteDataTable()));

            dh.Reset();
            dh.TargetTableName = "Books";
            // A record count of 2 with "price DESC" asks for the two highest prices: Ulysses (30),
            // then Dune (25).
            dh.DbSelectRecordCount = 2;
            dh.DbSelectRecordFields = "title";
            dh.DbSelectArrayFields = "price DESC";
            SqlDataReader reader = dh.ExecuteReader();
            string top = "";
            while (reader.Read())
                top += reader["title"] + ";";
            reader.Close();
            Console.WriteLine("reader top 2 by price: " + top);

            dh.Reset();
            dh.TargetTableName = "Books";
            dh.DbSelectRecordFields = "VCount";
            Console.WriteLine("count: " + dh.ExecuteRecordCount());

            dh.Reset();
            dh.TargetTableName = "Books";
            dh.DbSelectRecordCount = 1;
            dh.DbSelectRecordFields = "title";
            dh.DbSelectArrayFields = "price DESC";
            Console.WriteLine("field title of the dearest: " + dh.ExecuteField());

            dh.Reset();
            dh.TargetTableName = "Books";
            // The parameter carries the new price and the condition picks the row, so Emma goes
            // from 12 to 14.
            dh.DbParameterAdd("price", 14, SqlDbType.Int);
            dh.DbConditionAdd("title", "Emma", SqlDbType.NVarChar);
            Console.WriteLine("update: " + dh.ExecuteUpdate());

            dh.Reset();
            dh.TargetTableName = "Books";
            dh.DbParameterAdd("price", 15, SqlDbType.Int);
            // The column is qualified with its table; the row now at 14 (Emma) is moved to 15,
            // which the next query reads back by price.
            dh.DbConditionAdd("Books.price", 14, SqlDbType.Int);
            dh.ExecuteUpdate();
            dh.Reset();
            dh.TargetTableName = "Books";
            dh.DbSelectRecordFields = "title";
            dh.DbConditionAdd("price", 15, SqlDbType.Int);
            Console.WriteLine("field title at 15: " + dh.ExecuteField());

            dh.Reset();
            dh.TargetTableName = "Books";
            // Here the value is the untyped string "8", which matches the row inserted with price
            // 8.
            dh.DbConditionAdd("price", "8");
            Console.WriteLine("delete: " + dh.ExecuteDelete());

            dh.Reset();
            dh.TargetTableName = "Books";
            dh.DbConditionAdd("title", "Walden", SqlDbType.NVarChar);
            Console.WriteLine("has Walden: " + dh.ExecuteHasRows());

            try
            {
                dh.ExecuteSqlSentence("DELETE FROM Missing");
            }
            catch (Exception e)
            {
                // Only the text before the first line break of the server's message is printed.
                Console.WriteLine("error: " + e.Message.Split('\n')[0]);
            }

            dh.ExecuteSqlSentence("DROP PROCEDURE IF EXISTS BooksFrom");
            // @total is set from the same WHERE clause as the rows, which come back in ascending
            // price order.
            dh.ExecuteSqlSentence("CREATE PROCEDURE BooksFrom @minPrice INT, @total INT OUTPUT AS "
                + "SELECT @total = COUNT(*) FROM Books WHERE price >= @minPrice; "
                + "SELECT title, price FROM Books WHERE price >= @minPrice ORDER BY price");
            dh.Close();

            DataStoreHandle sp = new DataStoreHandle();
            sp.TargetStoreName = "BooksFrom";
            sp.DbParameterAdd("@minPrice", 14, SqlDbType.Int);
            sp.DbParameterOuterAdd("@total", SqlDbType.Int);
            // If the updates above applied, prices 25, 15 and 30 meet 14, so the total is 3.
            sp.ExecuteNonQuery();
            Console.WriteLine("procedure non-query total: " + sp.ParametersOuterColl["@total"]);

            sp.Reset();
            sp.TargetStoreName = "BooksFrom";
            sp.DbParameterAdd("@minPrice", 26, SqlDbType.Int);
            sp.DbParameterOuterAdd("@total", SqlDbType.Int);
            // With a minimum of 26, only Ulysses,30 qualifies, so the total is 1.
            DataSet ds = sp.ExecuteDataSet();
            Console.WriteLine("procedure dataset: " + Rows(ds.Tables[0]) + " total: " + sp.ParametersOuterColl["@total"]);

            sp.Reset();
            sp.TargetStoreName = "BooksFrom";
            sp.DbParameterAdd("@minPrice", 20, SqlDbType.Int);
            sp.DbParameterOuterAdd("@total", SqlDbType.Int);
            SqlDataReader rows = sp.ExecuteReader();
            string titles = "";
            while (rows.Read())
                titles += rows["title"] + ";";
            // Closed before the total is read, because SqlClient fills output parameters only once
            // the data reader is closed; a minimum of 20 gives Dune;Ulysses; and 2.
            rows.Close();
            Console.WriteLine("procedure reader: " + titles + " total: " + sp.ParametersOuterColl["@total"]);
            sp.Close();
        }

        /// <summary>
        /// Joins each row's values with commas and ends every row with ";", e.g. "Ulysses,30;"; an
        /// empty table gives an empty string.
        /// </summary>
        private static string Rows(DataTable table)
        {
            string text = "";
            foreach (DataRow row in table.Rows)
                text += string.Join(",", Array.ConvertAll(row.ItemArray, v => v.ToString())) + ";";
            return text;
        }
    }
}
