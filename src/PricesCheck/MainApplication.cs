/*
 * Runs once per process before any activity. It registers one Configuration as the IConfiguration
 * that Document resolves from TinyIoC, so that registration must come before any document is
 * created. It copies the scanner sound from Assets into the app folder if the file is missing. On
 * the first run it executes the whole of schema.sql as a single command.
 */
using System;
using System.IO;
using Android.App;
using Android.Runtime;
using MileZa.Shared;
using TinyIoC;

namespace PricesCheck
{
    /// <summary>
    /// Registers the configuration before any activity starts and creates the local database from
    /// the schema in Assets on a new install.
    /// </summary>
    [Application]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            var configuration = new Configuration(this);
            TinyIoCContainer.Current.Register<IConfiguration>(configuration);

            Directory.CreateDirectory(configuration.AppPath);
            if (!File.Exists(configuration.FullPathScannerSound))
            {
                using (var sound = Assets.Open(configuration.ScannerSoundName))
                using (var file = File.Create(configuration.FullPathScannerSound))
                    sound.CopyTo(file);
            }

            // Only the database file's existence decides whether the schema runs, so a file that
            // is already there is never rebuilt, even if it is incomplete.
            if (File.Exists(configuration.DataBaseFullPath))
                return;

            using (var reader = new StreamReader(Assets.Open("schema.sql")))
            using (var connection = configuration.DBConnection)
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = reader.ReadToEnd();
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
