// Glue, not project code: an EF6 command interceptor (registered in Web.config, entityFramework/interceptors)
// that fits the SQL of System.Data.SQLite.EF6 1.0.115.5 to plain SQLite: last_rows_affected() becomes
// changes(), and columns declared `time` (Coment.Time), which System.Data.SQLite reads as DateTime,
// are handed to EF as TimeSpan.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;

namespace NDV.SQLiteGlue
{
    public sealed class SQLiteCommandInterceptor : DbCommandInterceptor
    {
        static void Fit(DbCommand command)
        {
            command.CommandText = command.CommandText.Replace("last_rows_affected()", "changes()");
        }

        public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            Fit(command);
        }

        public override void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            Fit(command);
        }

        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            Fit(command);
        }

        public override void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            var reader = interceptionContext.Result;
            if (reader == null) return;
            for (int i = 0; i < reader.FieldCount; i++)
                if (string.Equals(reader.GetDataTypeName(i), "time", StringComparison.OrdinalIgnoreCase))
                {
                    interceptionContext.Result = new TimeReader(reader);
                    return;
                }
        }
    }

    // Passes every call to the SQLite reader; only the values of `time` columns become TimeSpan.
    sealed class TimeReader : DbDataReader
    {
        readonly DbDataReader inner;
        public TimeReader(DbDataReader inner) { this.inner = inner; }

        bool IsTime(int i) { return string.Equals(inner.GetDataTypeName(i), "time", StringComparison.OrdinalIgnoreCase); }

        public override object GetValue(int i)
        {
            var v = inner.GetValue(i);
            if (!IsTime(i)) return v;
            if (v is DateTime) return ((DateTime)v).TimeOfDay;
            // TimeSpan.Parse turns "14:05" into 14:05:00 and throws FormatException on text it
            // cannot read.
            if (v is string) return TimeSpan.Parse((string)v);
            return v;
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override Type GetFieldType(int i) { return IsTime(i) ? typeof(TimeSpan) : inner.GetFieldType(i); }
        public override object this[int i] { get { return GetValue(i); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override bool Read() { return inner.Read(); }
        public override bool NextResult() { return inner.NextResult(); }
        public override void Close() { inner.Close(); }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
        public override bool IsDBNull(int i) { return inner.IsDBNull(i); }
        public override string GetName(int i) { return inner.GetName(i); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public override bool GetBoolean(int i) { return inner.GetBoolean(i); }
        public override byte GetByte(int i) { return inner.GetByte(i); }
        public override long GetBytes(int i, long o, byte[] b, int bo, int n) { return inner.GetBytes(i, o, b, bo, n); }
        public override char GetChar(int i) { return inner.GetChar(i); }
        public override long GetChars(int i, long o, char[] b, int bo, int n) { return inner.GetChars(i, o, b, bo, n); }
        /// <summary>
        /// Typed getters pass straight through, so GetDateTime on a `time` column still returns
        /// SQLite's DateTime; only GetValue, GetValues and the indexers give TimeSpan.
        /// </summary>
        public override DateTime GetDateTime(int i) { return inner.GetDateTime(i); }
        public override decimal GetDecimal(int i) { return inner.GetDecimal(i); }
        public override double GetDouble(int i) { return inner.GetDouble(i); }
        public override float GetFloat(int i) { return inner.GetFloat(i); }
        public override Guid GetGuid(int i) { return inner.GetGuid(i); }
        public override short GetInt16(int i) { return inner.GetInt16(i); }
        public override int GetInt32(int i) { return inner.GetInt32(i); }
        public override long GetInt64(int i) { return inner.GetInt64(i); }
        public override string GetString(int i) { return inner.GetString(i); }
        public override IEnumerator GetEnumerator() { return ((IEnumerable)inner).GetEnumerator(); }
    }
}
