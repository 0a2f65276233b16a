using System;
using MileZa.Shared;

namespace PricesCheck
{
    /// <summary>
    /// A price review document (a row of pricereview). new Document() creates a new open one for the
    /// logged-in user; new Document(id) loads an existing one.
    /// </summary>
    public class Document
    {
        public int ID { get; private set; }

        /// <summary>
        /// Closed (1) or closed and sent (2); a closed document can no longer be edited.
        /// </summary>
        public bool IsClosed { get; private set; }

        public Document()
        {
            var configuration = TinyIoC.TinyIoCContainer.Current.Resolve<IConfiguration>();
            var dataAccess = new DataAccess();
            using (var command = dataAccess.DbConnection.CreateCommand())
            {
                command.CommandText = "insert into pricereview(created, user_id, is_closed) values(@created, @user_id, 0); select last_insert_rowid()";
                command.Parameters.AddWithValue("@created", DateTime.Now);
                command.Parameters.AddWithValue("@user_id", configuration.UserId);
                ID = Convert.ToInt32(command.ExecuteScalar());
            }
            dataAccess.DbConnection.Close();
            IsClosed = false;
        }

        public Document(int id)
        {
            ID = id;
            var dataAccess = new DataAccess();
            using (var command = dataAccess.DbConnection.CreateCommand())
            {
                command.CommandText = "select coalesce(is_closed, 0) from pricereview where local_pricereview_id = @local_pricereview_id";
                command.Parameters.AddWithValue("@local_pricereview_id", id);
                IsClosed = Convert.ToInt32(command.ExecuteScalar() ?? 0) > 0;
            }
            dataAccess.DbConnection.Close();
        }
    }
}
