/*
 * After Serve, these tests expect a server at TEMPLATES_SERVER_URL. Such a server makes
 * CheckConnection true, an unused local port makes it false, and the served activation answer
 * makes Activate false.
 */
using PhantomUI.Helpers;
using Xunit;

namespace PhantomUI.Tests
{
    public class ConnectionHelperTests : TestFolder
    {
        [Fact]
        public void CheckConnection_IsTrueOnlyWhereAServerAnswers()
        {
            Serve();

            Assert.True(ConnectionHelper.CheckConnection(Constants.TEMPLATES_SERVER_URL));
            Assert.False(ConnectionHelper.CheckConnection("http://localhost:" + FreePort() + "/phantomapi/"));
        }

        [Fact]
        public void Activate_RefusedByTheLicenceServer_LeavesTheEditorLocked()
        {
            Serve();

            Assert.False(ConnectionHelper.Activate("any key"));
        }
    }
}
