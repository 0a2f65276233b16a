extern alias syncserver;
using System;
using System.IO;
using Device;
using MileZa.Shared;
using TinyIoC;
using Xunit;
using Server = syncserver::SyncServer.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PricesCheck.Tests
{
    /// <summary>
    /// Starts the app on the text device as a person would: a fresh HOME is a fresh install.
    /// </summary>
    public static class TestPhone
    {
        public static string NewFolder(string prefix) => Directory.CreateTempSubdirectory(prefix).FullName;

        public static Phone Start(string home = null)
        {
            Environment.SetEnvironmentVariable("HOME", home ?? NewFolder("home"));
            return new Phone(typeof(Resource).Assembly);
        }

        public static IConfiguration Configuration => TinyIoCContainer.Current.Resolve<IConfiguration>();

        public static Server StartServer(string dataDir = null) => Server.Start(0, dataDir ?? NewFolder("server"), TextWriter.Null);

        /// <summary>A server whose printed lines (handshake, received rows) the test reads from log.</summary>
        public static Server StartServer(out StringWriter log, string dataDir = null)
        {
            log = new StringWriter();
            return Server.Start(0, dataDir ?? NewFolder("server"), TextWriter.Synchronized(log));
        }

        /// <summary>A fresh install with permissions granted, pointed at the server and synced.</summary>
        public static Phone Synced(Server server)
        {
            var phone = Start();
            phone.Run("dialog positive");
            Configuration.SyncHost = "127.0.0.1";
            Configuration.Port = (ushort)server.Port;
            Sync(phone);
            return phone;
        }

        public static void Sync(Phone phone)
        {
            phone.Run("menu home");
            phone.Run("menu ic_update");
            phone.Run("dialog positive");
            Assert.Contains("Синхронізацію успішно завершено", phone.Run("wait"));
        }

        /// <summary>Synced and signed in through the login screen, on the main screen.</summary>
        public static Phone LoggedIn(Server server, string signature = "1111")
        {
            var phone = Synced(server);
            phone.Run("tap cvPriceReview");
            phone.Run("text input_password " + signature);
            Assert.Contains("PriceReviewDocumensActivity", phone.Run("tap btn_login"));
            phone.Run("back");
            return phone;
        }
    }
}
