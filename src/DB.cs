/*
 * Runs SQL text against the connection string named "con", which the static constructor reads
 * once. Each call builds its own connection and command. Non-query and scalar calls close the
 * connection before returning. Reader calls hand the open connection over to the returned reader.
 * DataSet calls let SqlDataAdapter.Fill open and close the connection. Parameterized overloads
 * first add the caller's SqlParameter objects to the command.
 */
using System.Data;
using System.Configuration;
using System.Data.SqlClient;

public class DB
{
	private static string strConn;

	static DB()
	{
		// If no "con" entry exists, the indexer yields null and this line throws, so the first use
		// of DB fails with a TypeInitializationException.
		strConn = ConfigurationManager.ConnectionStrings["con"].ConnectionString;
	}

	public static int ExecuteNonQuery(string query)
	{
		using SqlConnection connection = new SqlConnection(strConn);
		SqlCommand command = new SqlCommand(query, connection);
		connection.Open();
		// Returns the driver's affected-row count, which is -1 for statements that report none.
		int rowsAffected = command.ExecuteNonQuery();
		connection.Close();
		return rowsAffected;
	}

	public static int ExecuteNonQuery(string query, SqlParameter[] p)
	{
		using SqlConnection connection = new SqlConnection(strConn);
		SqlCommand command = new SqlCommand(query, connection);

		FillParameters(command, p);

		connection.Open();
		int rowsAffected = command.ExecuteNonQuery();
		connection.Close();
		return rowsAffected;
	}

	public static SqlDataReader ExecuteReader(string sql)
	{
		SqlConnection connection = new SqlConnection(strConn);
		SqlCommand command = new SqlCommand(sql, connection);
		// The connection is opened outside the try, so an Open failure needs no cleanup here.
		connection.Open();
		try
		{
			// CloseConnection ties the connection to the reader, so the caller must close or
			// dispose the reader to release it.
			return command.ExecuteReader(CommandBehavior.CloseConnection);
		}
		catch
		{
			// If ExecuteReader throws, no reader owns the connection yet, so it is closed here
			// before rethrowing.
			connection.Close();
			throw;
		}
	}

	public static SqlDataReader ExecuteReader(string sql, SqlParameter[] p)
	{
		SqlConnection connection = new SqlConnection(strConn);
		SqlCommand command = new SqlCommand(sql, connection);

		FillParameters(command, p);

		connection.Open();
		try
		{
			return command.ExecuteReader(CommandBehavior.CloseConnection);
		}
		catch
		{
			connection.Close();
			throw;
		}
	}

	public static object ExecuteScalar(string sql)
	{
		using SqlConnection connection = new SqlConnection(strConn);
		SqlCommand command = new SqlCommand(sql, connection);
		connection.Open();
		object o = command.ExecuteScalar();
		connection.Close();
		return o;
	}

	public static object ExecuteScalar(string sql, SqlParameter[] p)
	{
		using SqlConnection connection = new SqlConnection(strConn);
		SqlCommand command = new SqlCommand(sql, connection);

		FillParameters(command, p);
		connection.Open();
		object o = command.ExecuteScalar();
		connection.Close();
		return o;
	}

	public static DataSet ExecuteDataSet(string sql)
	{
		SqlConnection connection = new SqlConnection(strConn);
		SqlCommand command = new SqlCommand(sql, connection);
		SqlDataAdapter da = new SqlDataAdapter();
		da.SelectCommand = command;
		DataSet ds = new DataSet();
		// Fill opens the closed connection and closes it again when done.
		da.Fill(ds);
		return ds;
	}

	public static DataSet ExecuteDataSet(string sql, SqlParameter[] p)
	{
		SqlConnection connection = new SqlConnection(strConn);
		SqlCommand command = new SqlCommand(sql, connection);

		FillParameters(command, p);

		SqlDataAdapter da = new SqlDataAdapter();
		da.SelectCommand = command;
		DataSet ds = new DataSet();
		da.Fill(ds);
		return ds;
	}

	public static DataSet ExecuteDataSet(string sql, SqlParameter[] p, string tablename)
	{
		SqlConnection connection = new SqlConnection(strConn);
		SqlCommand command = new SqlCommand(sql, connection);

		FillParameters(command, p);

		SqlDataAdapter da = new SqlDataAdapter();
		da.SelectCommand = command;
		DataSet ds = new DataSet();
		// The first result set is stored under tablename instead of the default name "Table".
		da.Fill(ds,tablename);
		return ds;
	}

	#region  Filling Parameters

	private static void FillParameters(SqlCommand cmd, SqlParameter[] parameters)
	{
		// A null array throws here, and each parameter is added to the command in array order.
		for (int i = 0; i < parameters.Length; i++)
		{
			cmd.Parameters.Add(parameters[i]);
		}
	}
	#endregion
}
