/*
 * Drives the sign-in flow through screen text returned by phone.Run: a phone synced with the test
 * server must sign in before a section opens, a wrong signature is refused, the exit menu logs
 * out, rights and licences gate sections, and a phone that never synced asks for a sync first.
 */
using Xunit;

namespace PricesCheck.Tests
{
    public class LoginTests
    {
        [Fact]
        public void SignatureLogsInOpensThePermittedSectionAndExitLogsOut()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.Synced(server);

            // While nobody is signed in, tapping a section opens the ALogin screen instead.
            Assert.Contains("ALogin", phone.Run("tap cvPriceReview"));
            phone.Run("text input_password 9999");
            // Signature 9999 is rejected: the screen stays ALogin and shows the error text.
            var wrong = phone.Run("tap btn_login");
            Assert.Contains("ALogin", wrong);
            Assert.Contains("Невірний підпис", wrong);

            phone.Run("text input_password 1111");
            Assert.Contains("PriceReviewDocumensActivity", phone.Run("tap btn_login"));
            phone.Run("back");
            // The home screen names the signed-in user after the section is left with back.
            Assert.Contains("Олена Петрівна", phone.Run("menu home"));

            phone.Run("menu ic_exit");
            phone.Run("dialog positive");
            // After the exit is confirmed, the home screen reports that nobody is signed in, and
            // the section asks for a signature again.
            Assert.Contains("Вхід не виконано", phone.Run("menu home"));
            phone.Run("menu home");
            Assert.Contains("ALogin", phone.Run("tap cvPriceReview"));
            server.Stop();
        }

        [Fact]
        public void UserWithoutTheRightIsRefusedAndPaidSectionsNeedTheLicence()
        {
            var server = TestPhone.StartServer();
            // User 2222 is signed in but lacks the reception right; revisions are refused for the
            // licence instead.
            var phone = TestPhone.LoggedIn(server, "2222");

            Assert.Contains("Доступ заборонено", phone.Run("tap cvReceptionGoods"));
            phone.Run("dialog positive");
            Assert.Contains("потрібно придбати ліцензію", phone.Run("tap cvRevisions"));
            server.Stop();
        }

        [Fact]
        public void SectionBeforeTheFirstSyncAsksForASync()
        {
            var phone = TestPhone.Start();
            phone.Run("dialog positive");

            // No server is started, so the section stops at the sync prompt before any login
            // screen appears.
            var screen = phone.Run("tap cvPriceReview");
            Assert.Contains("Синхронізація ще не проводилася", screen);
            Assert.DoesNotContain("ALogin", screen);
        }
    }
}
