/*
 * Checks BusinessLogicLayer results against rows written straight into the phone's database. Each
 * test starts a fresh TestPhone and answers its first dialog before touching data, and Execute
 * opens a new connection from TestPhone.Configuration for every batch of SQL, so inserts are
 * committed before the logic reads them.
 */
using System.Threading.Tasks;
using PricesCheck.BLL;
using Xunit;

namespace PricesCheck.Tests
{
    public class DataRulesTests
    {
        private static void Execute(string sql)
        {
            // The connection and command are disposed at the end of each call, so no state is kept
            // between Execute calls.
            using var connection = TestPhone.Configuration.DBConnection;
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }

        [Fact]
        public void OrderMaxCountFollowsTheWeighedPackAndUnitRules()
        {
            TestPhone.Start().Run("dialog positive");
            // Warehouse 100 carries autoorder 1, whose records give each good an ordered amount of
            // a different kind: fractional weighed, two pack goods of 10, and a unit good.
            Execute(@"insert into options(order_days) values(7);
                insert into nomens(nomen_id, nomen_name, is_weight, in_pack) values(1, 'weighed', 1, 0), (2, 'pack 17', 0, 10), (3, 'pack 13', 0, 10), (4, 'unit', 0, 1);
                insert into autoorders(autoorder_id, ao_client_id, date_in, warehouse_id) values(1, 5, date('now'), 100);
                insert into ao_records(ao_record_id, aor_autoorder_id, aor_nomen_id, aor_ordered) values(1, 1, 1, 2.35), (2, 1, 2, 17), (3, 1, 3, 13), (4, 1, 4, 5);");
            var logic = new BusinessLogicLayer();

            // Expected maxima are tied to the inserted aor_ordered values: 2.35 of the weighed
            // good gives 3.4, 17 in a pack of 10 gives 20, 13 in the same pack gives 14, and 5
            // units give 6.
            Assert.Equal(3.4, logic.GetOrderMaxCount(100, 1));
            Assert.Equal(20, logic.GetOrderMaxCount(100, 2));
            Assert.Equal(14, logic.GetOrderMaxCount(100, 3));
            Assert.Equal(6, logic.GetOrderMaxCount(100, 4));
        }

        [Fact]
        public async Task ReceptionRecordsKeepAWeighedFractionalCount()
        {
            TestPhone.Start().Run("dialog positive");
            Execute(@"insert into nomens(nomen_id, nomen_name, is_weight, nomen_code) values(1, 'weighed', 1, 221001);
                insert into docrec(local_docrec_id, local_doc_id, nomen_id, kilk) values(1, 1, 1, 2.5);");
            var records = await new BusinessLogicLayer().GetReceptionGoodsRecordsAsync(1);
            // Single fails unless exactly one record comes back, and Kilk must keep 2.5 without
            // rounding to a whole count.
            Assert.Equal(2.5, Assert.Single(records).Kilk);
        }

        [Fact]
        public void DocumentsCountReadsAsText()
        {
            TestPhone.Start().Run("dialog positive");
            var logic = new BusinessLogicLayer();
            Assert.Equal("Немає документів", logic.GetDocumentsCount("pricereview"));

            new Document();
            new Document();
            // Each new Document() is expected to add one to the pricereview count, turning the
            // empty text into a numbered one.
            Assert.Equal("Документів: 2", logic.GetDocumentsCount("pricereview"));
        }
    }
}
