/*
 * Covers a first start: the permission prompt, the main screen it leads to, and the prompt coming
 * back after a refusal.
 */
using Xunit;

namespace PricesCheck.Tests
{
    public class StartTests
    {
        [Fact]
        public void FreshInstallReachesTheMainScreenThroughThePermissionPrompt()
        {
            var phone = TestPhone.Start();
            Assert.Contains("Allow MileZa", phone.Screen());

            var main = phone.Run("dialog positive");
            Assert.Contains("MainActivity \"MileZa\"", main);
            // Splitting on the empty-list text gives one more piece than there are matches, so
            // five empty document lists are shown.
            Assert.Equal(5, main.Split("\"Немає документів\"").Length - 1);
            Assert.Contains("Доступний лише безкоштовиний функціонал", main);

            var drawer = phone.Run("menu home");
            Assert.Contains("Вхід не виконано", drawer);
            Assert.Contains("Синхронізовано: Не проводилася", drawer);
        }

        [Fact]
        public void DeniedPermissionsAskAgain()
        {
            var phone = TestPhone.Start();
            // Refusing shows why the permissions are needed, and confirming that asks again.
            Assert.Contains("Для роботи додатку потрібно надати дозволи", phone.Run("dialog negative"));
            Assert.Contains("Allow MileZa", phone.Run("dialog positive"));
        }
    }
}
