/*
 * Signs in as the chapter's President, opens a testimonial written by Chen Li, approves it with
 * btnContactUs and checks its new status in the list.
 */
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>The chapter's President answers the testimonials written in it (on a server where no other test
    /// writes testimonials).</summary>
    [Collection("messages server")]
    public class TestimonialTests
    {
        readonly ServerFixture server;
        public TestimonialTests(ServerFixture server) { this.server = server; }

        [Fact]
        public void PresidentApprovesAChapterTestimonial()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            var output = phone.Do("menu home", "tap lnrParent 10", "wait 1000", "tap Text1 3", "wait 1000", "tap txtUserName 1", "wait 1000", "screen");
            Assert.Contains("txtFromMemberNameValue TextView \"Chen Li\"", output);
            output = phone.Do("tap btnContactUs", "wait 1000", "screen");
            Assert.Contains("toast: The testimonial was updated.", output);
            // The \s+ between the three views keeps them on adjacent lines, so the Approved status
            // belongs to this testimonial's row.
            Assert.Matches("txtUserName TextView \"Chen Li\"\\s+txtFromMemberName TextView \"Asha Rao\"\\s+txtStatus TextView \"Approved\"", output);
        }
    }
}
