/*
 * Checks the four DB helpers against small tables. Each test rebuilds its own table with one row
 * named "a" and one row whose Name is NULL. It then runs the helper with and without parameters.
 * Last, it runs a failing statement to confirm that the helper throws and leaves no handle to
 * example.db open.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

public class DBTests
{
	/// <summary>
	/// Ids are assigned in insert order, so the row named "a" gets Id 1 and the NULL row gets Id 2.
	/// The tests rely on both values.
	/// </summary>
	private static void MakeTable(string name)
	{
		DB.ExecuteNonQuery("DROP TABLE IF EXISTS " + name);
		DB.ExecuteNonQuery("CREATE TABLE " + name + " (Id INTEGER PRIMARY KEY, Name TEXT)");
		DB.ExecuteNonQuery("INSERT INTO " + name + " (Name) VALUES (@name), (NULL)", new SqlParameter[] { new SqlParameter("@name", "a") });
	}

	private static SqlParameter[] Id(long id)
	{
		return new SqlParameter[] { new SqlParameter("@id", id) };
	}

	private static void ClosesConnectionOnError(Action call)
	{
		Assert.ThrowsAny<Exception>(call);
		// Pooled connections can keep the file open after they close, so the pool is emptied
		// before the scan. Without this, the scan could find a handle even though the helper
		// closed its connection.
		SqlConnection.ClearAllPools();
		// Each entry is a link to something this process has open, so a link target that names
		// example.db means a connection was left open.
		foreach (string fd in Directory.GetFiles("/proc/self/fd"))
		{
			Assert.DoesNotContain("example.db", new FileInfo(fd).LinkTarget ?? "");
		}
	}

	[Fact]
	public void ExecuteNonQueryGivesRowsAffected()
	{
		MakeTable("NonQuery");
		Assert.Equal(2, DB.ExecuteNonQuery("UPDATE NonQuery SET Name = NULL"));
		Assert.Equal(1, DB.ExecuteNonQuery("DELETE FROM NonQuery WHERE Id = @id", Id(1)));
		// Id 2 already exists, so this insert fails on the primary key.
		ClosesConnectionOnError(() => DB.ExecuteNonQuery("INSERT INTO NonQuery (Id) VALUES (2)"));
		ClosesConnectionOnError(() => DB.ExecuteNonQuery("INSERT INTO NonQuery (Id) VALUES (@id)", Id(2)));
	}

	[Fact]
	public void ExecuteReaderReadsRows()
	{
		MakeTable("Reader");
		SqlDataReader all = DB.ExecuteReader("SELECT Name FROM Reader ORDER BY Id");
		Assert.True(all.Read());
		Assert.Equal("a", all["Name"]);
		Assert.True(all.Read());
		Assert.False(all.Read());
		all.Close();
		SqlDataReader one = DB.ExecuteReader("SELECT Name FROM Reader WHERE Id = @id", Id(1));
		Assert.True(one.Read());
		Assert.Equal("a", one["Name"]);
		Assert.False(one.Read());
		one.Close();
		// The unknown column makes the call throw.
		ClosesConnectionOnError(() => DB.ExecuteReader("SELECT Nothing FROM Reader"));
		ClosesConnectionOnError(() => DB.ExecuteReader("SELECT Nothing FROM Reader WHERE Id = @id", Id(1)));
	}

	[Fact]
	public void ExecuteScalarGivesFirstValueNullOrDBNull()
	{
		MakeTable("Scalar");
		// COUNT(*) comes back as a long, hence 2L. Id 2 gives DBNull, and Id 3 matches no row, so
		// the result is null.
		Assert.Equal(2L, DB.ExecuteScalar("SELECT COUNT(*) FROM Scalar"));
		Assert.Equal("a", DB.ExecuteScalar("SELECT Name FROM Scalar WHERE Id = @id", Id(1)));
		Assert.Equal(DBNull.Value, DB.ExecuteScalar("SELECT Name FROM Scalar WHERE Id = @id", Id(2)));
		Assert.Null(DB.ExecuteScalar("SELECT Name FROM Scalar WHERE Id = @id", Id(3)));
		ClosesConnectionOnError(() => DB.ExecuteScalar("SELECT Nothing FROM Scalar"));
		ClosesConnectionOnError(() => DB.ExecuteScalar("SELECT Nothing FROM Scalar WHERE Id = @id", Id(1)));
	}

	[Fact]
	public void ExecuteDataSetNamesTables()
	{
		MakeTable("Fill");
		DataSet plain = DB.ExecuteDataSet("SELECT Name FROM Fill");
		Assert.Equal(2, plain.Tables["Table"].Rows.Count);
		DataSet filtered = DB.ExecuteDataSet("SELECT Name FROM Fill WHERE Id = @id", Id(1));
		Assert.Equal("a", filtered.Tables["Table"].Rows[0]["Name"]);
		// Two statements give two result tables, named Fruit and Fruit1 from the given name.
		DataSet named = DB.ExecuteDataSet("SELECT Name FROM Fill WHERE Id = @id; SELECT COUNT(*) FROM Fill", Id(1), "Fruit");
		Assert.Equal("a", named.Tables["Fruit"].Rows[0]["Name"]);
		Assert.Equal(2L, named.Tables["Fruit1"].Rows[0][0]);
	}
}
