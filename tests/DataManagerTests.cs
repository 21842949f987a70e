/*
 * Calls the add-in's static data methods directly against a fresh Shop database and checks the
 * rows they write. The tests cover parsing new orders into elriria_weborder, listing them by
 * status and text, queuing mails into nitroasl_mailer, and adding keys and indexes. Results are
 * read back with plain SQL through the Shop.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using elriria.ecommerce.pos2009.ralvitro;
using Xunit;

namespace RALVITRO4POS.Tests
{
    public class DataManagerTests
    {
        [Fact]
        public void New_orders_are_parsed_once_each_and_listed_by_status_and_prefix()
        {
            using (var shop = new Shop())
            {
                // Parsing twice must not duplicate rows: the six orders give six rows.
                DataManager.parseNewWebOrders();
                DataManager.parseNewWebOrders();

                Assert.Equal(6, shop.Count("SELECT COUNT(*) FROM elriria_weborder"));
                Assert.Equal("Liam Doyle", shop.Scalar("SELECT weborderfullname FROM elriria_weborder WHERE weborderid = 4"));
                Assert.Equal("gifts.example", shop.Scalar("SELECT webordersource FROM elriria_weborder WHERE weborderid = 5"));
                // The total is read from the order's data and stored as a number.
                Assert.Equal(22.25, shop.Scalar("SELECT webordertotalcost FROM elriria_weborder WHERE weborderid = 5"));

                // Status 2 yields only WO-1002 and 9 yields all six rows; an empty field and empty
                // text apply no text filter.
                Assert.Equal(new[] { "WO-1002" }, DataManager.getOrderList("", "", 2).Select(o => o.orderNumber));
                Assert.Equal(6, DataManager.getOrderList("", "", 9).Count);
                // Lowercase text matches the start of the given field; the two hits come back in
                // the order WO-1006, WO-1001.
                Assert.Equal(new[] { "WO-1006", "WO-1001" }, DataManager.getOrderList("weborderfullname", "sean", 9).Select(o => o.orderNumber));

                // Row 7 holds unfinished data and row 8 a valid total; parsing under a
                // comma-decimal culture must still read row 8's 16.50 as 16.5.
                DataManager.execCommand("INSERT INTO Exchange (DateCreated, Comment, Data) VALUES ('2026-12-11 09:00:00', N'WO-1007', N'<Order><Total>')");
                DataManager.execCommand("INSERT INTO Exchange (DateCreated, Comment, Data) VALUES ('2026-12-12 10:00:00', N'WO-1008', N'<Order><Total><Line type=\"TOTAL\">16.50</Line></Total></Order>')");
                Shop.InCulture("de-DE", DataManager.parseNewWebOrders);
                Assert.Equal(16.5, shop.Scalar("SELECT webordertotalcost FROM elriria_weborder WHERE weborderid = 8"));
            }
        }

        [Fact]
        public void Initializing_again_keeps_the_one_table()
        {
            using (var shop = new Shop())
            {
                // A second initialization must leave the table in place and create no duplicate.
                DataManager.initialize();

                Assert.Equal(1, shop.Count("SELECT COUNT(*) FROM dbo.sysobjects WHERE id = object_id(N'[dbo].[elriria_weborder]')"));
            }
        }

        [Fact]
        public void A_mail_is_queued_for_each_matching_template_and_none_without_the_mailer()
        {
            using (var shop = new Shop())
            {
                // A template name queues one row whose template file is that name plus .xml.
                DataManager.triggerNScMail(3, "cancelled", "mary.walsh@mail.example", "");
                Assert.Equal("cancelled.xml", shop.Scalar("SELECT mailtemplate FROM nitroasl_mailer WHERE mailweborder = 3 AND mailto = 'mary.walsh@mail.example'"));
                Assert.Equal(1, shop.Count("SELECT COUNT(*) FROM nitroasl_mailer"));

                // A null template name matches more than one template: two rows are queued for the
                // order.
                DataManager.triggerNScMail(4, null, "", "");
                Assert.Equal(2, shop.Count("SELECT COUNT(*) FROM nitroasl_mailer WHERE mailweborder = 4"));

                DataManager.execCommand("DROP TABLE nitroasl_mailer");
                // With the mailer table gone, nothing can be queued, and no dialog may appear
                // either.
                Assert.Empty(Shop.Answering(() => DataManager.triggerNScMail(3, "processed", "", "")));
            }
        }

        [Fact]
        public void A_key_or_an_index_is_added_only_to_a_table_without_one()
        {
            using (var shop = new Shop())
            {
                // The table starts with neither a key nor an index.
                DataManager.execCommand("CREATE TABLE [dbo].[webnote] ([weborderid] int NOT NULL, [note] nvarchar(50) NULL)");

                DataManager.addTableIndex("webnote", "note", "note");
                DataManager.addTableIndex("webnote", "weborderid", "weborderid");
                DataManager.addPrimaryKey("webnote", "weborderid");
                DataManager.addPrimaryKey("webnote", "note");

                // After the four add calls, exactly one index, named PK_webnote_note, is left on
                // the table.
                Assert.Equal("PK_webnote_note", shop.Scalar("SELECT group_concat(name) FROM sqlite_master WHERE type = 'index' AND sql IS NOT NULL AND tbl_name = 'webnote'"));
                // A repeated note is accepted and a repeated weborderid is refused, which shows
                // which column is unique.
                DataManager.execCommand("INSERT INTO webnote (weborderid, note) VALUES (1, 'same')");
                DataManager.execCommand("INSERT INTO webnote (weborderid, note) VALUES (2, 'same')");
                Assert.Throws<SqlException>(() => DataManager.execCommand("INSERT INTO webnote (weborderid, note) VALUES (1, 'other')"));

                // execCommand runs the statement text as given, arithmetic included, so the price
                // ends at 7.25.
                DataManager.execCommand("UPDATE Item SET Price=Price+1 WHERE ItemLookupCode='TEA-300'");
                Assert.Equal(7.25, shop.Scalar("SELECT Price FROM Item WHERE ItemLookupCode = 'TEA-300'"));
            }
        }
    }
}
