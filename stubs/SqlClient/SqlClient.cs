// Stand-in for Microsoft SQL Server's System.Data.SqlClient: only the members that Repository
// calls, each handing on to Npgsql over the PostgreSQL server that stubs/start.sh starts.
using System;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.SqlClient
{
    public class SqlConnection : IDisposable
    {
        internal NpgsqlConnection Connection { get; }

        /// <summary>
        /// The connection string goes straight to NpgsqlConnection, so Npgsql's keyword rules parse
        /// it, not SqlClient's.
        /// </summary>
        public SqlConnection(string connectionString)
        {
            Connection = new NpgsqlConnection(connectionString);
        }

        public void Open()
        {
            Connection.Open();
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }

    public class SqlParameter
    {
        internal NpgsqlParameter Parameter { get; }

        public SqlParameter(string parameterName, object value)
        {
            Parameter = new NpgsqlParameter(parameterName, value);
            // SqlClient sends a null as nvarchar; untyped, PostgreSQL can't type "@x IS NULL".
            if (value == DBNull.Value)
            {
                Parameter.NpgsqlDbType = NpgsqlDbType.Text;
            }
        }
    }

    public class SqlParameterCollection
    {
        private readonly NpgsqlParameterCollection parameters;

        internal SqlParameterCollection(NpgsqlParameterCollection parameters)
        {
            this.parameters = parameters;
        }

        public SqlParameter Add(SqlParameter value)
        {
            parameters.Add(value.Parameter);
            return value;
        }

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlParameter(parameterName, value));
        }
    }

    public class SqlCommand
    {
        private readonly NpgsqlCommand command;

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            command = new NpgsqlCommand(cmdText, connection.Connection);
            Parameters = new SqlParameterCollection(command.Parameters);
        }

        public SqlParameterCollection Parameters { get; }

        /// <summary>
        /// The command text runs on PostgreSQL through Npgsql, so SQL Server-only syntax that the
        /// real SqlCommand accepts fails here.
        /// </summary>
        public SqlDataReader ExecuteReader()
        {
            return new SqlDataReader(command.ExecuteReader());
        }
    }

    public class SqlDataReader : IDisposable
    {
        private readonly NpgsqlDataReader reader;

        internal SqlDataReader(NpgsqlDataReader reader)
        {
            this.reader = reader;
        }

        public object this[string name] => reader[name];

        public object this[int i] => reader[i];

        public bool Read()
        {
            return reader.Read();
        }

        public bool NextResult()
        {
            return reader.NextResult();
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
