// Stand-in for SQL Server, which cannot be had here: every statement goes to SQLite through Microsoft.Data.Sqlite.
global using SqlConnection = Microsoft.Data.Sqlite.SqliteConnection;
global using SqlCommand = Microsoft.Data.Sqlite.SqliteCommand;
global using SqlParameter = Microsoft.Data.Sqlite.SqliteParameter;
global using SqlDataReader = Microsoft.Data.Sqlite.SqliteDataReader;

namespace System.Data.SqlClient
{
	public class SqlDataAdapter : System.Data.Common.DbDataAdapter
	{
	}
}
