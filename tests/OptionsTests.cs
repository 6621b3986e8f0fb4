/*
 * Checks how WebServer.Properties.GetUrl builds a page address from a Visual Studio document and
 * its project. It covers the ProjectUrl property, the WebApplication.IISUrl property, saved
 * redirect rules, and documents with no project. It also checks that global options read back what
 * was saved. Projects and documents are NSubstitute substitutes with backslash paths, as Visual
 * Studio gives them.
 */
using System.Collections.Generic;
using EnvDTE;
using NSubstitute;
using Xunit;

namespace HTML11.Tests
{
    // Page addresses from project files, and the saved options they use
    [Collection("LocalData")]
    public class OptionsTests
    {
        // A project as Visual Studio gives it: its file's path with backslashes
        static Project NewProject(string directory, Dictionary<string, string> properties)
        {
            Project project = Substitute.For<Project>();
            project.Name.Returns("Site");
            project.FullName.Returns(directory + "\\Site.csproj");
            foreach (var property in properties)
            {
                // Properties not listed here return NSubstitute's default value, so the project
                // looks as if it lacks them.
                project.Properties.Item(property.Key).Value.Returns(property.Value);
            }
            return project;
        }

        static Document NewDocument(string fullName, Project project)
        {
            Document document = Substitute.For<Document>();
            document.FullName.Returns(fullName);
            document.Language.Returns("HTML");
            document.ProjectItem.ContainingProject.Returns(project);
            return document;
        }

        [Fact]
        public void ASPCoreAndASPXPagesGetTheProjectUrlPlusThePage()
        {
            string directory = TestData.NewDirectory();
            Project core = NewProject(directory, new Dictionary<string, string>() { { "ProjectUrl", "https://localhost:5001/" } });
            // The Pages folder and the extension are dropped from the address, while a page named
            // with a leading underscore gets none.
            Assert.Equal("https://localhost:5001/Admin/Users", WebServer.Properties.GetUrl(NewDocument(directory + "\\Pages\\Admin\\Users.cshtml", core)));
            Assert.Null(WebServer.Properties.GetUrl(NewDocument(directory + "\\Pages\\_Layout.cshtml", core)));

            Project aspx = NewProject(directory, new Dictionary<string, string>() { { "WebApplication.IISUrl", "http://localhost:8080" } });
            // An .aspx page keeps its whole relative path and extension, and a slash is put
            // between it and the URL, which has none of its own.
            Assert.Equal("http://localhost:8080/Account/Login.aspx", WebServer.Properties.GetUrl(NewDocument(directory + "\\Account\\Login.aspx", aspx)));
        }

        [Fact]
        public void SavedRedirectRulesMapProjectFilesToAddresses()
        {
            string directory = TestData.NewDirectory();
            Document page = NewDocument(directory + "\\wwwroot\\docs\\index.html", NewProject(directory, new Dictionary<string, string>()));
            // With neither URL property nor saved rules, a plain HTML file has no address.
            Assert.Null(WebServer.Properties.GetUrl(page));

            ProjectOptions projectOptions = new ProjectOptions();
            projectOptions.redirectRules.Add(new ProjectOptions.RedirectRule() { pattern = "^Admin/.*$", target = "::", stopProcessing = true });
            projectOptions.redirectRules.Add(new ProjectOptions.RedirectRule() { pattern = @"\\", target = "/" });
            projectOptions.redirectRules.Add(new ProjectOptions.RedirectRule() { pattern = "^wwwroot/(.*)$", target = "http://localhost:3000/$1", stopProcessing = true });
            projectOptions.redirectRules.Add(new ProjectOptions.RedirectRule() { pattern = "^http://localhost:3000/", target = "http://elsewhere/" });
            // The rules are saved under the project info of this page's project.
            Storage.SaveProjectOptions(projectOptions, DocumentUtils.GetProjectInfo(page));
            Assert.Equal("http://localhost:3000/docs/index.html", WebServer.Properties.GetUrl(page));

            // "::" gives no address, even where the project has a URL
            Project core = NewProject(directory, new Dictionary<string, string>() { { "ProjectUrl", "https://localhost:5001/" } });
            Assert.Null(WebServer.Properties.GetUrl(NewDocument(directory + "\\Pages\\Admin\\Users.cshtml", core)));
        }

        [Fact]
        public void DocumentsOutsideAnyProjectHaveNoAddress()
        {
            Document loose = Substitute.For<Document>();
            loose.FullName.Returns("/tmp\\page.html");
            // With no ProjectItem there is no project to take info from, so GetProjectInfo and
            // GetUrl both give null.
            loose.ProjectItem.Returns((ProjectItem)null);
            Assert.Null(DocumentUtils.GetProjectInfo(loose));
            Assert.Null(WebServer.Properties.GetUrl(loose));

            // Visual Studio's Miscellaneous Files project has no file
            Document miscellaneous = NewDocument("/tmp\\page.html", Substitute.For<Project>());
            // An empty project file name is enough for GetProjectInfo to give null.
            miscellaneous.ProjectItem.ContainingProject.FullName.Returns("");
            Assert.Null(DocumentUtils.GetProjectInfo(miscellaneous));
        }

        [Fact]
        public void GlobalSettingsReadBackWhatWasSaved()
        {
            // A fresh local data folder holds no settings yet, so loading gives null.
            TestData.NewLocalData();
            Assert.Null(Storage.LoadGlobalSettings());

            // Both fields are set away from what a default Options would most likely hold, so the
            // read-back shows that they were stored.
            Storage.SaveGlobalSettings(new Options() { mobileDeviceName = "Pixel 7", enableLivePreviewForStaticPages = false });
            Options options = Storage.LoadGlobalSettings();
            Assert.Equal("Pixel 7", options.mobileDeviceName);
            Assert.False(options.enableLivePreviewForStaticPages);
        }
    }
}
