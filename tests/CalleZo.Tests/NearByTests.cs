/*
 * Sets the phone's position with the "location" command, opens the nearby map and reads the
 * markers printed in the screen dump. The members server is shared with MembersTests.
 */
using Xunit;

namespace CalleZo.Tests
{
    /// <summary>Members near the phone on the map, and a member's card from a marker.</summary>
    [Collection("members server")]
    public class NearByTests
    {
        readonly ServerFixture server;
        public NearByTests(ServerFixture server) { this.server = server; }

        /// <summary>
        /// The position must be set before the map opens, so the first load already uses it.
        /// </summary>
        static string[] OpenNearBy(string lat, string lng) =>
            new[] { "location " + lat + " " + lng, "menu home", "tap lnrParent 12", "wait 1500", "screen" };

        [Fact]
        public void NearestMembersAreMarkedAndAMarkerOpensTheirCard()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543210", "secret1"));
            var output = phone.Do(OpenNearBy("39.80", "-89.645"));
            // Marker 3 sits on the phone's own position, and markers 1 and 2 are members within
            // range.
            Assert.Contains("[1] 39.799,-89.644 [2] 39.7884,-89.6612 [3] 39.8,-89.645", output);
            output = phone.Do("tap mapView 2", "screen", "tap rltNavigate");
            Assert.Contains("txtName TextView \"Chen Li\"", output);
            // The directions link runs from the phone's position to marker 2's position.
            Assert.Contains("open: android.intent.action.VIEW https://www.google.com/maps/dir/39.8,-89.645/39.7884,-89.6612/", output);
        }

        [Fact]
        public void MembersFartherThanTheRadiusAreLeftOut()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543211", "secret2"));
            var output = phone.Do(OpenNearBy("41.88", "-87.63"));
            // With every member out of range, no marker is listed and the camera stays at 0,0.
            Assert.Contains("mapView MapView camera 0,0", output);
            Assert.DoesNotContain("[1] ", output);
        }

        [Fact]
        public void WithoutALocationTheMapAsksForTheLocationSettings()
        {
            using var phone = new Phone(server).Start();
            phone.Do(ChapterTests.SignIn("9876543211", "secret2"));
            // No "location" command is sent, so the phone has no position to show.
            var output = phone.Do("menu home", "tap lnrParent 12", "wait 1500", "screen");
            Assert.Contains("dialog: Location Permission | To use the plugin the Location permission is required. {Settings}", output);
            Assert.DoesNotContain("mapView", output);
        }
    }
}
