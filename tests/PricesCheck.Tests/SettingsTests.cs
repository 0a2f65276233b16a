/*
 * Checks that host and port entered in settings are validated, written to the shared
 * Configuration, and read back when a phone restarts over the same home folder. The first positive
 * answer accepts the permission prompt before the drawer opens settings.
 */
using Xunit;

namespace PricesCheck.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void HostAndPortSetOnTheScreenReachTheConfigurationAndSurviveARestart()
        {
            var home = TestPhone.NewFolder("home");
            var phone = TestPhone.Start(home);
            phone.Run("dialog positive");
            phone.Run("menu home");
            phone.Run("menu ic_settings");

            phone.Run("pref host");
            phone.Run("text hostEditText 300.1.1");
            var refused = phone.Run("dialog positive");
            // An invalid address is refused, and the host dialog stays open.
            Assert.Contains("Невірний формат IP адреси", refused);
            Assert.Contains("dialog \"Хост\"", refused);

            phone.Run("text hostEditText 127.0.0.1");
            Assert.DoesNotContain("dialog \"Хост\"", phone.Run("dialog positive"));
            phone.Run("pref port");
            phone.Run("text portEditText abc");
            Assert.Contains("Невірний формат порту", phone.Run("dialog positive"));
            phone.Run("pref port");
            phone.Run("text portEditText 55556");
            phone.Run("dialog positive");
            // Tapping this preference turns hand-scanner mode on.
            phone.Run("pref bluetoothscan");
            Assert.Equal("127.0.0.1", TestPhone.Configuration.SyncHost);
            Assert.Equal(55556, TestPhone.Configuration.Port);
            Assert.True(TestPhone.Configuration.BluetoothScan);

            // A second start over the same home folder shows the saved values.
            var restarted = TestPhone.Start(home);
            restarted.Run("menu home");
            var settings = restarted.Run("menu ic_settings");
            Assert.Contains("127.0.0.1", settings);
            Assert.Contains("55556", settings);
            Assert.Equal("127.0.0.1", TestPhone.Configuration.SyncHost);
            Assert.True(TestPhone.Configuration.BluetoothScan);
        }
    }
}
