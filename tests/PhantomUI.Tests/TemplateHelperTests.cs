/*
 * Tests TemplateHelper's handling of the installed-templates file and of the template server. The
 * tests read and delete entries of the installed list, read the store list with each template's
 * installed state, and download a template zip into the templates folder. Server tests put their
 * files in the folder that Serve returns, which they expect to be reachable under
 * TEMPLATES_SERVER_URL.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using PhantomUI.Helpers;
using Xunit;

namespace PhantomUI.Tests
{
    public class TemplateHelperTests : TestFolder
    {
        private const string Installed =
            "<phantomStore><template><id>nature</id><name>Nature</name></template>" +
            "<template><id>mine</id><name>Mine</name></template></phantomStore>";

        [Fact]
        public void XMLtoList_ReadsEachInstalledTemplate()
        {
            File.WriteAllText(Constants.INSTALLED_TEMPLATES_XML_PATH, Installed);

            var templates = TemplateHelper.XMLtoList(Constants.INSTALLED_TEMPLATES_XML_PATH);

            Assert.Equal(new[] { "nature", "mine" }, templates.Select(t => t.Id));
            Assert.Equal("Mine", templates[1].Name);
            // Expects the picture path to follow the templates folder, id subfolder and id_01.jpg
            // naming that CreateThumbnail's *_??.jpg pattern also reads.
            Assert.Equal(Constants.TEMPLATES_FOLDER + "\\mine\\mine_01.jpg", templates[1].ImagePath);
            // Every entry read from the installed list is expected to be marked installed.
            Assert.All(templates, t => Assert.True(t.IsTmpInstalled));
        }

        [Fact]
        public void DeleteTemplate_LeavesTheOtherTemplates()
        {
            File.WriteAllText(Constants.INSTALLED_TEMPLATES_XML_PATH, Installed);

            TemplateHelper.DeleteTemplate(Constants.INSTALLED_TEMPLATES_XML_PATH, "mine");

            var templates = TemplateHelper.XMLtoList(Constants.INSTALLED_TEMPLATES_XML_PATH);
            Assert.Equal(new[] { "nature" }, templates.Select(t => t.Id));
        }

        [Fact]
        public void StoreXMLtoList_KeepsCategoriesAndMarksOnlyPresentFoldersInstalled()
        {
            File.WriteAllText(Path.Combine(Serve(), "store.xml"),
                "<phantomStore><template><id>sea</id><name>Sea</name><category>nature_new</category></template>" +
                "<template><id>art</id><name>Art</name><category>art_new</category></template></phantomStore>");
            // Only art has a local folder, so only art is expected to count as installed.
            Directory.CreateDirectory(Constants.TEMPLATES_FOLDER + "\\art");

            var templates = TemplateHelper.StoreXMLtoList(Constants.TEMPLATES_SERVER_URL + "store.xml");

            Assert.Equal(new[] { "nature_new", "art_new" }, templates.Select(t => t.Category));
            Assert.Equal(new[] { false, true }, templates.Select(t => t.IsTmpInstalled));
        }

        [Fact]
        public void DownloadTemplate_UnpacksTheServedZipOnce()
        {
            // The zip goes under zips/<id>.zip in the served folder, where a request path is
            // looked up as a file.
            string zip = Path.Combine(Serve(), "zips", "sea.zip");
            string folder = Constants.TEMPLATES_FOLDER + "\\sea";

            // The server has no zip yet: the failed download leaves no folder behind.
            Assert.ThrowsAny<System.Exception>(() => TemplateHelper.DownloadTemplate("sea", ""));
            Assert.False(Directory.Exists(folder));

            // One entry holding the text "picture" is enough to check that the archive is unpacked
            // unchanged.
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("sea_01.jpg").Open()))
                writer.Write("picture");

            TemplateHelper.DownloadTemplate("sea", "");

            Assert.Equal("picture", File.ReadAllText(Path.Combine(folder, "sea_01.jpg")));
            // The downloaded archive, kept beside the folder as <folder>.zip, is expected to be
            // deleted after unpacking.
            Assert.False(File.Exists(folder + ".zip"));

            // The folder is there, so the server, which no longer has the zip, is not asked.
            File.Delete(zip);
            TemplateHelper.DownloadTemplate("sea", "");
            Assert.True(File.Exists(Path.Combine(folder, "sea_01.jpg")));
        }
    }
}
