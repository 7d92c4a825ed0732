using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace NDV.Tests
{
    // The tests' database: a new SQLite file in the test bin folder, made from the site's
    // App_Data/schema.sql and sample.sql; EF's |DataDirectory| points at that folder.
    public static class Db
    {
        public static void Fresh()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            var file = Path.Combine(dir, "NDV.sqlite");
            // Deleting a file that is not there does nothing, so the first run needs no check.
            File.Delete(file);
            var sql = File.ReadAllText(Path.Combine(Site.WebRoot, "App_Data", "schema.sql"))
                    + File.ReadAllText(Path.Combine(Site.WebRoot, "App_Data", "sample.sql"));
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "BEGIN;" + sql + "COMMIT;";
                    command.ExecuteNonQuery();
                }
            }
            // Set after the file is built, so Entity Framework connections opened later in the
            // test resolve |DataDirectory| to this folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        }
    }

    /// <summary>
    /// xUnit runs the classes of one collection one after another, so they never share the file at
    /// once.
    /// </summary>
    [CollectionDefinition("db")]
    public class DbCollection { }
}
