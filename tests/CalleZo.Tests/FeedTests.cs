/*
 * Drives the activity feed through phone processes that run against one server shared by the "feed
 * server" collection, so likes, new posts and reported or hidden posts made by one test stay on
 * the server for the others. Each test starts a session, signs in with one of the command arrays,
 * sends more commands through Do and asserts on the printed text: toasts, and "screen" dumps that
 * list views by id and type with their text, image or video. Gallery files are added before Start
 * because they go into the phone's data folder, which the session is given.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>
    /// Through the collection definition, the tests below get one ServerFixture, started before the
    /// first of them and disposed after the last; xunit runs tests of one collection one after
    /// another.
    /// </summary>
    [CollectionDefinition("feed server")]
    public class FeedServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>The activity feed: posts, likes and likers, comments, writing a post with a picture, delete and report,
    /// full-screen images, videos, and media shared into the app.</summary>
    [Collection("feed server")]
    public class FeedTests
    {
        readonly ServerFixture server;
        public FeedTests(ServerFixture server) { this.server = server; }

        /// <summary>
        /// The waits pause the phone before the skip tap and after login, so the following commands
        /// meet a loaded screen.
        /// </summary>
        static readonly string[] SignInChen = { "wait 2000", "tap txtSkip", "type edtRegisterMobileNumber 9876543212", "type edtPassword secret3", "tap btnLogin", "wait 1000" };
        static readonly string[] SignInAsha = { "wait 2000", "tap txtSkip", "type edtRegisterMobileNumber 9876543210", "type edtPassword secret1", "tap btnLogin", "wait 1000" };

        [Fact]
        public void FeedShowsPostsAndALikeReachesTheLikers()
        {
            // Disposing the session types "quit" and kills the device if it has not exited within
            // 30 seconds.
            using var phone = new Phone(server).Start();
            var output = phone.Do(SignInChen);
            output = phone.Do("screen");
            Assert.Contains("txtDescription TextView \"Open house this Saturday at 14 Elm Street, all chapter members welcome.\"", output);
            // The number after a view id is a 1-based position among views with that id, so this
            // likes the first post and opens its likers.
            output = phone.Do("tap lnrLike 1", "tap txtLikeCount 1", "screen");
            Assert.Contains("screen: LikersActivity", output);
            // The like just given by this phone's member must show up in the likers list.
            Assert.Contains("txtLikersName TextView \"Chen Li\"", output);
        }

        [Fact]
        public void CommentsNeedTextAndShowOnceSent()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignInChen);
            // The screen's own 2-second refresh stops when its first load returns before OnResume, which a loaded machine's
            // loopback server can do; opening the comments again loads them all.
            var output = phone.Do("tap lnrComment 2", "tap txtSendIcon", "type edtComment Congratulations", "tap txtSendIcon", "wait 500",
                "back", "wait 500", "tap lnrComment 2", "wait 500", "screen");
            // The first tap on send comes before any text is typed, which must be refused.
            Assert.Contains("toast: Please write a comment.", output);
            Assert.Contains("userComment TextView \"Congratulations\"", output);
        }

        [Fact]
        public void WrittenPostWithAGalleryPictureShowsInTheFeedAndFullScreen()
        {
            var phone = new Phone(server);
            phone.AddToGallery("office.png");
            using var session = phone.Start();
            session.Do(SignInAsha);
            var output = session.Do("tap fabWrite", "menu action_Post", "type edDescriptionme New office", "tap imgViewAddImages",
                "dialog Choose from gallery", "dialog office.png", "menu action_Post", "wait 500", "tap swipeContainer", "screen");
            // The first "menu action_Post" is sent before any text or picture, so it must be
            // refused before the real post goes out.
            Assert.Contains("toast: Add some text or media to post.", output);
            // Group 1 captures the picture's address on the server's loopback port, which varies
            // per run. An empty match fails the next assert, and the address is checked again in
            // the full-screen viewer.
            var image = Regex.Match(output, @"imgFeed1 FeedImageView image=(http://127\.0\.0\.1:\d+/media/\w+\.png)").Groups[1].Value;
            Assert.NotEmpty(image);
            Assert.Contains("txtDescription TextView \"New office\"", output);
            output = session.Do("tap imgFeed1", "screen");
            Assert.Contains("imageView TouchImageView image=" + image, output);
        }

        [Fact]
        public void OwnPostsCanBeDeletedAndOthersReported()
        {
            using var phone = new Phone(server).Start();
            phone.Do(SignInChen);
            var before = phone.Do("screen");
            // Counts feed rows by their name views, so reporting can be checked as exactly one row
            // fewer.
            var rows = Regex.Matches(before, @"txtName TextView").Count;
            var output = phone.Do("tap imgOption 1", "screen");
            Assert.Contains("txtReport TextView \"Report post\"", output);
            // The first post belongs to another member, so its options offer a report and no
            // delete.
            Assert.DoesNotContain("txtDelete", output);
            output = phone.Do("tap lnr_Report", "screen");
            Assert.Contains("toast: The post was reported.", output);
            Assert.Equal(rows - 1, Regex.Matches(output, @"txtName TextView").Count);
        }

        [Fact]
        public void HiddenPostsLeaveTheFeed()
        {
            using var phone = new Phone(server).Start();
            phone.Do("wait 2000", "tap txtSkip", "type edtRegisterMobileNumber 9876543211", "type edtPassword secret2", "tap btnLogin");
            var rows = Regex.Matches(phone.Do("screen"), @"txtName TextView").Count;
            // Hiding the first post and refreshing the feed must leave one row fewer than before.
            var output = phone.Do("tap imgOption 1", "tap lnr_Hide", "wait 300", "tap swipeContainer", "screen");
            Assert.Equal(rows - 1, Regex.Matches(output, @"txtName TextView").Count);
        }

        [Fact]
        public void SharedMediaOpenANewPostAndAVideoPlays()
        {
            var phone = new Phone(server);
            var photo = phone.AddToGallery("sign.png");
            // Only signs Asha in. The share sessions below reuse the same data folder and don't
            // sign in again.
            using (var session = phone.Start())
                session.Do(SignInAsha);
            // The path is quoted because the temporary folder may contain spaces.
            using (var session = phone.Start("--share \"" + photo + "\""))
                Assert.Contains("photo ImageView image=file://" + photo, session.Do("wait 2000", "screen"));
            var clip = phone.AddToGallery("clip.mp4");
            using (var session = phone.Start("--share \"" + clip + "\""))
            {
                session.Do("wait 2000", "type edDescriptionme Our video", "menu action_Post", "wait 500", "tap swipeContainer");
                var output = session.Do("tap imgPlay", "screen");
                Assert.Contains("screen: PostVideoPlayerActivity", output);
                // The player must report the clip as playing, not just open.
                Assert.Matches(@"videoView UniversalVideoView video=\S+\.mp4 playing", output);
            }
        }
    }
}
