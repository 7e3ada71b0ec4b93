/*
 * Drops and recreates a Fruit table, inserts two rows, then prints what each DB helper returns in
 * turn: a count of rows affected, rows from a reader filtered by a parameter, a scalar count, and
 * the names from a DataSet whose first result table is found under the name "Table".
 */
using System;
using System.Data;
using System.Data.SqlClient;

class Program
{
	static void Main()
	{
		DB.ExecuteNonQuery("DROP TABLE IF EXISTS Fruit");
		DB.ExecuteNonQuery("CREATE TABLE Fruit (Id INTEGER PRIMARY KEY, Name TEXT)");
		// Id is left out so the table assigns it, and the two value groups make one insert of two
		// rows, so rows is 2.
		int rows = DB.ExecuteNonQuery("INSERT INTO Fruit (Name) VALUES (@a), (@b)", new SqlParameter[] { new SqlParameter("@a", "apple"), new SqlParameter("@b", "pear") });
		Console.WriteLine("ExecuteNonQuery: " + rows + " rows inserted");

		SqlDataReader reader = DB.ExecuteReader("SELECT Id, Name FROM Fruit WHERE Name = @name", new SqlParameter[] { new SqlParameter("@name", "pear") });
		while (reader.Read())
		{
			Console.WriteLine("ExecuteReader: " + reader["Id"] + " " + reader["Name"]);
		}
		reader.Close();

		object count = DB.ExecuteScalar("SELECT COUNT(*) FROM Fruit");
		Console.WriteLine("ExecuteScalar: " + count + " rows");

		DataSet ds = DB.ExecuteDataSet("SELECT Name FROM Fruit ORDER BY Name");
		// With no table name given, the first result table is named "Table".
		foreach (DataRow row in ds.Tables["Table"].Rows)
		{
			Console.WriteLine("ExecuteDataSet: " + row["Name"]);
		}
	}
}
